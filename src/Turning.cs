using UnityEngine;
using System.Collections.Generic;

class Turning : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// Holds roots of characters mid-turn; OnEnable adds them and OnDisable removes them.
	/// </summary>
	public static List<GameObject> ActiveTurning = new List<GameObject>();
	/// <summary>
	/// Seconds the turn lasts and movement is frozen.
	/// </summary>
	public static float TurningDuration = 3.0f;
	private static Color StartingColor = new Color (0.0f, 0.0f, 0.0f);
	private static Color HumanColor = new Color (0.0f, 0.25f, 0.0f);
	private static Color LycanColor = new Color (0.25f, 0.0f, 0.0f);

	public Character character;

	public float Duration;

	public GameObject OriginalType;
	public GameObject ResultType;

	public ParticleSystem turningParticles;
	#endregion

	// Awake runs before the first OnEnable, which reads both fields; Start would run after it.
	public void Awake()
	{
		character = transform.root.gameObject.GetComponent<Character>();

		//Actually want to get the child particle system on the turning effect
		turningParticles = GetComponentInChildren<ParticleSystem>();

	}


    private void Update()
    {
        // Counts down from TurningDuration set in OnEnable.
        Duration -= Time.deltaTime;

		//once the turning has reached its duration the transform animation tag is set to false and this current turning script is disabled to end complete the switch
		if (Duration <= 0)
		{
			// Deactivating runs OnDisable, which shows the result form and ends the turn.
			gameObject.SetActive(false);
		}

    }
	
    //enable is when you switch theyre being set a value to for thr transform transition
	private void OnEnable()
    {
		// OriginalType and ResultType must be set before this object is activated, as
		// Character.ApplyTurning does.
		turningParticles.enableEmission = true;

		// make a call based on the ResultType so define turning color based in onEnable
		if (ResultType.GetComponent<Human>() != null)
			turningParticles.startColor = HumanColor;
		else if (ResultType.GetComponent<Lycan>() != null)
			turningParticles.startColor = LycanColor;

		// Both forms are hidden for the duration so only the effect is visible.
		OriginalType.SetActive(false);
		ResultType.SetActive(false);

		//Time value is 3 seconds for the upcoming turn 
        Duration = TurningDuration;

		//prevent player movement for the interim
		//Players can still control their direction, but are limited to 0 velocity immobility for the duration
		character.BaseMoveSpeed = 0f;

		//Setting up this input variable so that others can see this player to be in movement restriction
		character.Inputs.IsTurning = true;
	
		//The transforming players are added to this static list
		ActiveTurning.Add(transform.root.gameObject);

		//PLAY SOUND FOR TURNING TO HUMAN
        if(ResultType.GetComponent<Human>() != null)
           SoundManager.playHumanTransformation(transform.root.position);
		else
           SoundManager.playTransformation(transform.root.position);

		//Set all of the characters abilities to be inactive during transition
		character.abilities = null;
    }

    private void OnDisable()
    {
		turningParticles.enableEmission = false;
		//Indicated that the player is not transforming
		ResultType.SetActive(true);

		//Indicates for other game objects that the player is no longer in movement restriction from the transform animation
		character.Inputs.IsTurning = false;

		//Removed the character object from the list of the changing characters
		ActiveTurning.Remove(transform.root.gameObject);
    }
   

}
