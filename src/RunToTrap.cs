/*
 * Pathing state that adds nothing to PathingState, so it uses the base initialize and Update as
 * they are.
 */
using UnityEngine;

public class RunToTrap : PathingState {
    public RunToTrap(GameObject gameObject, StateInfo stateInfo) : base(gameObject, stateInfo)
    {
    }
}
