/*
 * Initial AI state that only holds the character's movement at zero every frame.
 */
using UnityEngine;

public class StartingState : State {
    public StartingState(UnityEngine.GameObject go, StateInfo info) : base(go, info) { }
    public override void initialize() { }

    public override void Update()
    {
        character.Inputs.MovementDir = Vector3.zero;
    }
}
