using UnityEngine;

//This class is a serializable class which handle Character inputs synchronysation over the network.
//Check if CharacterInputs has the Boolean 'IsTurning' set to true. If true, stop other actions of this character.
public class CharacterInputs : Photon.MonoBehaviour
{
    /// <summary>
    /// The key SetInputBoolean recognises; other keys are ignored.
    /// </summary>
    public const string KEY_IS_TURNING = "IsTurning";

    public Vector3 MovementDir;

    public float RotateX;
    public float RotateY;

    public bool AlignToMovement;

    public bool OffensiveAbility{ get; set;}
	public bool UtilityAbility{ get; set;}
    public bool Sprint { get; set; }
    public bool Jump { get; set; }

	public bool characterInWater{ get; set;}

    // Set to true when requesting for right shifting animation. Set to false when Player is done with his turn animation.
    public bool IsTurning { get; set; }
    public bool IsHuman { get; set; }
    public bool IsLycan { get; set; }

    public Vector3 RealPosition { get; set; }
    public Quaternion RealRotation { get; set; }

    private void Start()
    {
        MovementDir = Vector3.zero;
        OffensiveAbility = false;
        UtilityAbility = false;
    }
    
    /// <summary>
    /// The owner writes and the other clients read; both branches must serialize the same fields in
    /// the same order, or values land in the wrong fields.
    /// </summary>
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        Vector3 z = Vector3.zero;
        float RotX = 0f;
        float RotY = 0f;
        bool align = false;
		bool jump = false;
		bool sprint = false;
        bool offensiveAbility = false;
        bool utilityAbility = false;
        bool turning = false;
        bool imHuman = false;
        bool imLycan = false;
        Vector3 realPos = Vector3.zero;
        Quaternion realRot = Quaternion.identity;

        //An easy trick to split things in half
        //Write writes whereas read reads
        //isWriting is true if this client is the local one
        if (stream.isWriting == true)
        {
            //x and y
            z = MovementDir;
            RotX = RotateX;
            RotY = RotateY;
            align = AlignToMovement;

            //boolean values
			jump = Jump;
			sprint = Sprint;
            offensiveAbility = OffensiveAbility;
            utilityAbility = UtilityAbility;
            turning = IsTurning;
            imHuman = IsHuman;
            imLycan = IsLycan;

            // The owner's real pose travels with the inputs so remote copies can be eased toward
            // it in Character.LateUpdate.
            realPos = transform.root.position;
            realRot = transform.root.rotation;
            
            //Dump the information into the stream
            stream.Serialize(ref z);
            stream.Serialize(ref RotX);
            stream.Serialize(ref RotY);
            stream.Serialize(ref align);
			stream.Serialize(ref jump);
            stream.Serialize(ref sprint);
            // Utility is written before offensive here, matching the read order below; swapping
            // only one side would swap the two abilities.
            stream.Serialize(ref utilityAbility);
            stream.Serialize(ref offensiveAbility);
            stream.Serialize(ref turning);
            stream.Serialize(ref imHuman);
            stream.Serialize(ref imLycan);
            stream.Serialize(ref realPos);
            stream.Serialize(ref realRot);
        }
        else
        {
            //Receive playerInput
            stream.Serialize(ref z);
            stream.Serialize(ref RotX);
            stream.Serialize(ref RotY);
            stream.Serialize(ref align);
			stream.Serialize(ref jump);
            stream.Serialize(ref sprint);
            stream.Serialize(ref utilityAbility);
            stream.Serialize(ref offensiveAbility);
            stream.Serialize(ref turning);
            stream.Serialize(ref imHuman);
            stream.Serialize(ref imLycan);
            stream.Serialize(ref realPos);
            stream.Serialize(ref realRot);

            //x and z
            MovementDir = z;

            RotateX = RotX;
            RotateY = RotY;

            AlignToMovement = align;
            
            //boolean values
			Jump = jump;
            Sprint = sprint;
            OffensiveAbility = offensiveAbility;
            UtilityAbility = utilityAbility;
            IsTurning = turning;

            IsHuman = imHuman;
            IsLycan = imLycan;

            RealPosition = realPos;
            RealRotation = realRot;
        }
    }
    /// <summary>
    /// RPC Function for setting up certain values for IsTurning. Due to the fact that IsTurning sets the players movement to 0
    /// they wouldnt stop running if this wasnt implemented so setting this RPC for every call to IsTurning to accept the valueKEY_IS_TURNING = true
    /// on all side systems
    /// </summary>
    /// <param name="valuekey">The key accessing on the network val</param>
    /// <param name="value"></param>
    [RPC]
    private void SetInputBoolean(string valuekey, bool value)
    {
        switch(valuekey)
        {
            //They are called once per photon player
            case KEY_IS_TURNING:
                // IsTurning can also be set by RPC, so every client stops movement at once instead
                // of waiting for the next stream update.
                IsTurning = value;
                break;
        }
    }
}
