using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(CharacterInputs))]
public class Character : Photon.MonoBehaviour 
{
	//SOUND VARIABLES 
	private const float walkTimeBetweenSounds = 1f;
	/// <summary>
	/// Sound cooldowns are in seconds; each timer only restarts once it exceeds its cooldown, so a
	/// sound plays at most once per interval.
	/// </summary>
	private const float jumpTimeBetweenSounds = 1f;
	private const float humanSprintTimeBetweenSounds = 1.0f;
	private const float lycanSprintTimeBetweenSounds = 1.0f;
	private const float lycanJumpTimeBetweenSounds = 1.0f;
	private const float humanJumpTimeBetweenSounds = 1.0f;
	/// <summary>
	/// Timers start far above their cooldowns so the first footstep, jump or sprint sound plays
	/// immediately.
	/// </summary>
	private float walkTimeSinceLastPlayedSound = 10000000.0f;
	private float jumpTimeSinceLastPlayedSound = 1000.0f;
	private float humanSprintTimeSinceLastPlayedSound = 1000.0f;
	private float lycanSprintTimeSinceLastPlayedSound = 1000.0f;
	private float lycanJumpTimeSinceLastPlayedSound = 1000.0f;
	private float humanJumpTimeSinceLastPlayedSound = 1000.0f;
	private bool wasGrounded = true;
	private Vector3 lastPosition;

	/// <summary>
	/// Holds root objects; entries are added in Start and nothing in Character removes them.
	/// </summary>
	public static List<GameObject> ActiveCharacters = new List<GameObject>();
	public static float jumpSpeed = 1.5f;
	public static float gravity = 3.5f;

	public static float turnSpeed = 90;
	public float turnMultiplier = 0.2f;

	/// <summary>
	/// A counter rather than a flag, so overlapping stuns each add one and the character stays
	/// stunned until all have been removed.
	/// </summary>
	public int StunnedCount { get; set; }

	public bool Stunned {
		get { return StunnedCount > 0; }
	}

	public AnalyticsManager Analytics;
	public GameManager gameManager;
	public CharacterInputs Inputs;
	public CharacterController Controller;

	public List<Ability> abilities;

	public string PlayerName = string.Empty;

	public GameObject LycanGameObject;
	public GameObject HumanGameObject;
	public GameObject TurningGameObject;

	private Animator activeAnimator;

	public float BaseMoveSpeed;
	public float MoveSpeed;

	private float rotationY = 0.0f;
	public float minimumY = -85F;
	public float maximumY = 85F;
	
	public float currentYSpeed;

	public Transform cameraTransform;

	private Vector3 sliding;

	/// <summary>
	/// Slopes of 55 to 90 degrees make the character slide; flatter ground is walked on normally.
	/// </summary>
	private float minSlideSlope = 55f;
	private float slideSpeed = 6f;
	private float maxWalkSlope = 35f;

	private float hinderMovement = 0.0f;

	Quaternion prevRotation;

	void Start()
	{
		GameObject newAnalyticsManager = GameObject.Find ("AnalyticsManager");

		if (newAnalyticsManager != null)
		{
			Analytics = newAnalyticsManager.GetComponent<AnalyticsManager>();
		}
		ActiveCharacters.Add(transform.root.gameObject);
		Debug.Log("Added character to 'ActiveCharacters'");

		currentYSpeed = 0f;
		BaseMoveSpeed = Human.BaseSpeed;
		if(GetComponentInChildren<Camera>() != null)
			cameraTransform = GetComponentInChildren<Camera>().transform;
	}
	
	public void Update()
	{
		// MoveSpeed is reset from BaseMoveSpeed every frame, so changes made to it last only for
		// the current frame.
		MoveSpeed = BaseMoveSpeed;

		if (Input.GetKey(KeyCode.U))
		{
			Debug.Log("Active Humans: " + Human.ActiveHumans.Count);
		}

		// Abilities are null while turning and after Reset, which skips all ability handling until
		// a form sets them again.
		if (!Stunned && abilities != null && abilities.Count > 0)
		{
			//If this instance is yours, or if this object is on the client
			//(that means that this script is executed on all the clones of the object)
			if(photonView.isMine == true)
			{
                foreach (var ability in abilities)
                {
                    ability.Update();
                }

                // Offensive ability slot 0 only works when the current cycle favours the form that
                // is active.
                if (Inputs.OffensiveAbility && ((GameManager.CurrentCycle == GameManager.Cycle.HUMANSTRONG && HumanGameObject.activeInHierarchy) || (GameManager.CurrentCycle == GameManager.Cycle.LYCANSTRONG && LycanGameObject.activeInHierarchy)))
                {
                    abilities[0].Use();
                }
                if (Inputs.UtilityAbility)
                {
                    abilities[1].Use();
				}

                // Assumes slot 2 always holds a Sprint; any other ability there makes the cast
                // null and throws.
                if (Inputs.Sprint && (abilities[2] as Sprint).sprinting)
				{
					if(Inputs.IsHuman) {

						if ( humanSprintTimeSinceLastPlayedSound > humanSprintTimeBetweenSounds ) {
							SoundManager.playHumanSprint( this.gameObject.transform.position );
							humanSprintTimeSinceLastPlayedSound = 0.0f;
						}

					} else {
						
						if ( lycanSprintTimeSinceLastPlayedSound > lycanSprintTimeBetweenSounds ) {
							SoundManager.playLycanSprint( this.gameObject.transform.position );
							lycanSprintTimeSinceLastPlayedSound = 0.0f;
						}

					}

					// Both sprint timers advance only while sprinting, so after a pause the first
					// sprint sound plays at once.
					humanSprintTimeSinceLastPlayedSound += Time.deltaTime;
					lycanSprintTimeSinceLastPlayedSound += Time.deltaTime;
				}
            }
		}

		//if the player is turning but the turn animation isnt going
		if (Inputs.IsTurning && !TurningGameObject.activeInHierarchy)
		{
			// Runs only while the turning object is inactive, so the effect starts once per turn
			// rather than every frame.
			ApplyTurning();
			//If you are a lycan that's turning, use the human's animator since you're currently a lycan.
			//If you are a human, do the opposite
			activeAnimator = Inputs.IsLycan ? HumanGameObject.GetComponentInChildren<Animator>() : LycanGameObject.GetComponentInChildren<Animator>();
		}
		else if (Inputs.IsHuman && !HumanGameObject.activeInHierarchy)
		{
			// Once the flags settle on a form, only that form's object is shown and the turning
			// effect is hidden.
			TurningGameObject.SetActive(false);
			HumanGameObject.SetActive(true);
			LycanGameObject.SetActive(false);
			activeAnimator = HumanGameObject.GetComponentInChildren<Animator>();
		}
		else if (Inputs.IsLycan && !LycanGameObject.activeInHierarchy)
		{
			TurningGameObject.SetActive(false);
			HumanGameObject.SetActive(false);
			LycanGameObject.SetActive(true);
			activeAnimator = LycanGameObject.GetComponentInChildren<Animator>();
		}
	}


    /// <summary>
    /// WARNING: Assumes that things coming via Input are consistent among different player's computers
    /// </summary>
    private void LateUpdate()
    {		
		Vector3 direction = Inputs.MovementDir;

		// Remote copies are eased toward the owner's last sent position and rotation, covering
		// about 15% of the gap per frame at 60 fps.
		if (photonView != null && !photonView.isMine)
		{
			transform.root.position = Vector3.Lerp(transform.root.position, Inputs.RealPosition, Time.deltaTime * 9f); //The last parameter is a speed controller. The higher he is, the smoother the lerp is.
			transform.root.rotation = Quaternion.Slerp (transform.root.rotation, Inputs.RealRotation, Time.deltaTime * 9f);
		}

		// Jump is overwritten into y, so whatever y value MovementDir carries is ignored.
		direction.y = Inputs.Jump ? 1f : 0f; //y: Vertical flap (airflap, flapping in the air)
        move(direction, Inputs.AlignToMovement);
		
        turn(Inputs.RotateX, Inputs.RotateY);
		
        UpdateAnimationValues();

    }

    /// <summary>
    /// move function that should be applied manually (NPCs will use this a lot!) 
    /// </summary>
    /// <param name="direction">X is left/right, Y is flap, Z is forward/backward</param>
    /// <param name="autoRotate">Should we rotate the character automatically to the "direction" vector</param>
    public void move(Vector3 direction, bool autoRotate = true)
	{		
        // A zero speed skips gravity and collision too, so a turning character holds its height
        // and stops moving.
        if (MoveSpeed == 0)
            return;
        if (Controller.isGrounded) {
			// Vertical speed resets on the ground so gravity does not keep building while
			// standing.
			currentYSpeed = 0.0f;
			if (direction.y > 0f)
			{
				currentYSpeed = Character.jumpSpeed;
				// Jump is cleared locally so a held flag triggers one jump; remote copies get it
				// again from the next network update.
				Inputs.Jump = false;

				if(Inputs.IsHuman) {
					
					if ( humanJumpTimeSinceLastPlayedSound > humanJumpTimeBetweenSounds ) {
						SoundManager.playHumanJumpGrunt( this.gameObject.transform.position );
						humanJumpTimeSinceLastPlayedSound = 0.0f;
					}
				} else {
					if ( lycanJumpTimeSinceLastPlayedSound > lycanJumpTimeBetweenSounds ) {
						SoundManager.playLycanJumpGrunt( this.gameObject.transform.position );
						lycanJumpTimeSinceLastPlayedSound = 0.0f; 
					}
				}
			}
        }
        
        
        
        // Gravity is applied every frame, also on the ground, so the controller stays pressed down
        // and isGrounded stays true.
        currentYSpeed-= Character.gravity * Time.deltaTime;
		
        direction.y = currentYSpeed;

		// isGrounded still holds the last move's result, so the character has just landed when it
		// is grounded after a move that ended in the air.
		if (Controller.isGrounded && !wasGrounded) {
			if (jumpTimeSinceLastPlayedSound > jumpTimeBetweenSounds) {
				SoundManager.playLandedOnTheGround( this.gameObject.transform.position );
				jumpTimeSinceLastPlayedSound  = 0.0f;
			}
		}
		wasGrounded = Controller.isGrounded;
		if (autoRotate)
        {
            if (direction.x != 0 || direction.z != 0)
            {
                // Vector3.Angle is unsigned; the cross product's y gives the side, so this turns
                // left or right to face the movement.
                this.transform.Rotate(0.0f, Vector3.Angle(this.transform.forward, new Vector3(direction.x, 0, direction.z)) * Mathf.Sign(Vector3.Cross(this.transform.forward, direction).y), 0.0f);				
            }
        }

    //only get the direction in the x and z directions so we dont have to factor in the y for movement
		Vector3 xzDirection = new Vector3(direction.x, 0.0f, direction.z).normalized;
    //once we have an x and z dierection then we save it back to the direction with the y being unaffected
		direction.x = xzDirection.x;
		// Only x and z are normalised, so diagonal input is no faster than straight input, while y
		// keeps the jump and gravity speed.
		direction.z = xzDirection.z;


		//is the controller on the ground and also still sliding
		if (Controller.isGrounded && sliding != Vector3.zero)
		{            
            //Convert the rotation to a normalized vector
			Vector3 slideResult = new Vector3(sliding.x, -sliding.y, sliding.z);
            //Orthonormalize the existing normilized vectors together so that they are perpendicular to each other without being linked
			Vector3.OrthoNormalize(ref sliding, ref slideResult);
			//use our existing updated directions to add the second normalized's determined direction to so that they can be pushed in same direction
			direction += ((slideResult * slideSpeed) + new Vector3(0f,-8f,0f));
			// Each frame of sliding adds to slideSpeed, so a longer slide goes faster until a
			// flatter hit resets it to 1.
			slideSpeed += -slideResult.y * Time.deltaTime * 9.81f;
		}	

        // The whole vector, vertical part included, is scaled by MoveSpeed, so jump height and
        // fall speed grow with move speed.
        Controller.Move(direction * Time.deltaTime * MoveSpeed);


		// The footstep sound needs speed and a step across the ground since the last frame (CPUs
		// are moved by their agent), so it is silent while standing still.
		Vector3 stepped = transform.position - lastPosition;
		if (Controller.isGrounded && MoveSpeed > 0f && (stepped.x != 0f || stepped.z != 0f))
		{
			if (walkTimeSinceLastPlayedSound > walkTimeBetweenSounds) {
				SoundManager.playFootStepsOnGround( this.gameObject.transform.position );
				walkTimeSinceLastPlayedSound = 0.0f;
			}
		}
		lastPosition = transform.position;
		walkTimeSinceLastPlayedSound  += Time.deltaTime;
		jumpTimeSinceLastPlayedSound  += Time.deltaTime;
		lycanJumpTimeSinceLastPlayedSound  += Time.deltaTime;
		humanJumpTimeSinceLastPlayedSound  += Time.deltaTime;
    }

    //similar to the does its own thing and needs to send the animator there
    public void UpdateActiveAnimator(Animator animator)
    {
        activeAnimator = animator;
    }

    private void UpdateAnimationValues()
    {
        //NPC's dont have animators so we need to make sure theyre not sending out the animator stuff
        if (activeAnimator != null)
        {
            // Animation speed uses the synced input and the current speed, so it reads zero while
            // turning.
            activeAnimator.SetFloat("MovementSpeed", Inputs.MovementDir.magnitude * MoveSpeed);
            activeAnimator.SetBool("Turning", Inputs.IsTurning);
            activeAnimator.SetBool("OffensiveAbility", Inputs.OffensiveAbility);
            activeAnimator.SetBool("UtilityAbility", Inputs.UtilityAbility);
            activeAnimator.SetFloat("VerticalSpeed", currentYSpeed);
            activeAnimator.SetBool("Grounded", Controller.isGrounded); 
		}
    }

    [RPC]
    public void SetName(string value)
    {
        this.PlayerName = value;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
	{
        
		// 0 degrees is flat ground and 90 degrees a vertical wall.
		float angle = Vector3.Angle(hit.normal, Vector3.up);
		
        //the hit angle is less than 90 which means there's something to slide off meaning Im up against some object so I can do that 
		if (angle >= minSlideSlope && angle < 90f)
		{
            //I get the normalized direction vector of what Ive hit
			sliding = hit.normal; 
			// A normal with no vertical part cannot give a slide direction, so it counts as no
			// slide.
			if (sliding.y == 0f)
			{
				sliding = Vector3.zero; 
			}
		} else { 
            // the angle is no less than 90 so what Im hitting isnt an obstacle
			sliding = Vector3.zero; 
			// Touching anything outside the slide range restarts the slide at its lowest speed.
			slideSpeed = 1f;
		}
	}

	/// <summary>
	/// turn function that should be applied manually (NPCs will use this a lot!)  Takes your original position, current position, and touches to rotate the player around center
	/// </summary>
	/// <param name="horizontalRotation">Horizontal rotation.  The amount in which the swipe distance has changed horizontally</param>
	/// <param name="verticalRotation">Vertical rotation.  The amount in which the swipe distance has changed vertically</param>
	public void turn(float horizontalRotation, float verticalRotation)
	{
		// Raw look input is scaled down; with 0.2, an input of 10 turns 2 degrees.
		horizontalRotation *= turnMultiplier;
		verticalRotation *= turnMultiplier;

        transform.Rotate(0f, horizontalRotation, 0f);
		rotationY += verticalRotation;
		// Pitch is clamped to ±85 degrees so the camera never flips over the top.
		rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

		if (cameraTransform != null)
        {
			// Negated so positive vertical input tilts the camera up.
			cameraTransform.localEulerAngles = new Vector3(-rotationY, 0f, 0f);
		}
    }
	
	public void ApplyTurning() {
		// Chooses the source and target forms from the current form; Turning.OnEnable reads them,
		// so they must be set before activation.
		Turning scriptToApply = TurningGameObject.GetComponent<Turning>();

		if(Inputs.IsLycan) {
			scriptToApply.OriginalType = LycanGameObject;
			scriptToApply.ResultType = HumanGameObject;
		} else {
			scriptToApply.OriginalType = HumanGameObject;
			scriptToApply.ResultType = LycanGameObject;
		}
		
		//Activate the Turning gameobject, causes it to spwan an instance of the appropriate GameObject
		//via Lycan.cs or Human.cs when the script is applied on the new gameobject 
		TurningGameObject.SetActive(true);
	}

	[RPC]
	public void SetToHuman()
	{
		//It is possible that IsLycan alone is sufficent for determination,
		//but there could be situations that IsLycan is true and IsHuman is true...
		Inputs.IsLycan = false;
		Inputs.IsTurning = false;
		Inputs.IsHuman = true;

	}

	[RPC]
	public void SetToLycan()
	{
		//It is possible that IsHuman alone is sufficent for determination,
		//but there could be situations that IsHuman is true and IsLycan is true...
		Inputs.IsHuman = false;
		Inputs.IsTurning = false;
		Inputs.IsLycan = true;
	}
	
	[RPC]
	public void Reset(Vector3 position)
	{
		// All three form objects are hidden and all flags cleared, so Update shows no form until a
		// flag is set again.
		HumanGameObject.SetActive(false);
		LycanGameObject.SetActive(false);
		TurningGameObject.SetActive(false);
		Inputs.IsLycan = false;
		Inputs.IsHuman = false;
		Inputs.IsTurning = false;
		abilities = null; // Note that at this point we'll probably have to kill the player. Lobby Scene Stuff...
		transform.position = position;
		GetGameManager().roundStarted = true;
	}
	
	[RPC]
	public void SetPosition(Vector3 position, Vector3 center)
    {
        transform.position = position;
        
		Vector3 dirSpawnToCenter = center - position;
		dirSpawnToCenter.Normalize();

		// Unsigned angle again, turned toward the side the cross product gives, so the character
		// faces the center.
		this.transform.Rotate(0.0f, Vector3.Angle(this.transform.forward, new Vector3(dirSpawnToCenter.x, 0, dirSpawnToCenter.z)) * Mathf.Sign(Vector3.Cross(this.transform.forward, dirSpawnToCenter).y), 0.0f);

    }
	
	public void CycleSwitch() {
		// Speed stays zero if no form is active, for example mid-turn.
		BaseMoveSpeed = 0f;

		if(LycanGameObject.activeInHierarchy) {
			BaseMoveSpeed = Lycan.BaseSpeed;
		} else if (HumanGameObject.activeInHierarchy) {
			BaseMoveSpeed = Human.BaseSpeed;
		}
	}

	[RPC]
	public void OnRoundStart()
    {
		FilterLog.Log("spawnPoints", "This guy started.");
		GetAnalytics().OnRoundStart(PlayerName);
	}

	[RPC]
	public void OnRoundFinish()
	{
		GetAnalytics().OnRoundFinish(PlayerName);


        //This needs to be done because otherwise if a trap was placed the isTaken variable of new object will be false
        FilterLog.Log("TrapReset", "OnRoundFinish");


		// Always removes the first item until the list is empty, so no entry is skipped while the
		// list shrinks.
		while (Trap.LocalTraps.Count > 0)
		{
			GameObject currentTrap = Trap.LocalTraps[0].gameObject;
			
			Trap.LocalTraps.Remove(currentTrap);
			
			PhotonNetwork.Destroy(currentTrap);
		}
	}

	[RPC]
	public void OnDeath()
	{
		GetAnalytics().OnDeath(PlayerName);
	}

	[RPC]
	public void OnKill()
	{
		GetAnalytics().OnKill(PlayerName);
	}

	private AnalyticsManager GetAnalytics()
	{
		if (Analytics == null)
		{
			// Throws if no object named AnalyticsManager exists when first needed.
			Analytics = GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>();
		}

		return Analytics;
	}

	private GameManager GetGameManager()
	{
		if (gameManager == null)
		{
			gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
		
		return gameManager;
	}
}
