/*
 * Idle AI state: it clears the stored target on entry, and every frame it zeroes movement and
 * releases jump and both ability inputs, so the character stands still.
 */
using UnityEngine;

public class DoNothing : State
{
    public DoNothing(GameObject gameObject, StateInfo stateInfo) : base(gameObject, stateInfo) { }

    public override void initialize()
    {
        AIData[global::AIData.target] = null;
    }

    public override void Update()
    {
        character.Inputs.MovementDir = Vector3.zero;
        character.Inputs.Jump = false;
        character.Inputs.UtilityAbility = false;
        character.Inputs.OffensiveAbility = false;
    }
}
