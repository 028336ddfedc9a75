/*
 * Turns local keyboard and mouse input into the Character's CharacterInputs each frame, reading
 * input only while the cursor is locked. Start also hides the player's own body from their own
 * camera.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class PlayerControlled : Photon.MonoBehaviour
{
    const float ROTATION_MULTIPLIER = 25.0f;
    public CharacterInputs TargetInputs { get; set; }

    void Start()
    {
        TargetInputs = GetComponent<Character>().Inputs;

        // Moves every skinned mesh, including inactive ones, to layer 11 and removes that layer
        // from this character's camera culling mask, so the camera doesn't draw its own body.
        var mask = 1 << 11;
        var skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (var renderer in skinnedMeshRenderers)
            renderer.gameObject.layer = 11;
        GetComponent<Character>().cameraTransform.gameObject.GetComponent<Camera>().cullingMask &= ~mask;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (Screen.lockCursor)
        {
            // The axes are applied to the character's own forward and right vectors, which gives a
            // world-space direction relative to where it faces.
            TargetInputs.MovementDir = transform.forward * Input.GetAxis("Vertical") +
                transform.right * Input.GetAxis("Horizontal");

            TargetInputs.Jump = Input.GetAxis("Jump") > 0;

            TargetInputs.RotateX = Input.GetAxis("Look X")*ROTATION_MULTIPLIER;
            TargetInputs.RotateY = Input.GetAxis("Look Y") * ROTATION_MULTIPLIER;

            TargetInputs.OffensiveAbility = Input.GetMouseButton(0);
            TargetInputs.UtilityAbility = Input.GetMouseButton(1);
            TargetInputs.Sprint = Input.GetKey(KeyCode.LeftShift);

            // Sends the RPC once per key press, and only when the character isn't already turning;
            // AllBuffered also delivers it to players who join later.
            if (Input.GetKeyDown(KeyCode.T) && !TargetInputs.IsTurning)
            {
                TargetInputs.photonView.RPC("SetInputBoolean",
                    PhotonTargets.AllBuffered,
                    "IsTurning",
                    true);
            }
        }
    }
}
