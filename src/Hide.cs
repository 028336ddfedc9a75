/*
 * Hide state whose only behaviour is reporting its current destination: the hiding place at the
 * current index of the StateInfo hide path.
 */
using UnityEngine;

public class Hide : PathingState
{
    public Hide(GameObject gameObject, StateInfo stateInfo) : base(gameObject, stateInfo)
    {
    }

    public override void initialize()
    {

    }

    public override void Update()
    {
        
    }

    public Vector3 getCurrentPathTarget()
    {
        return stateInfo.getCurrentHidePath();
    }
}
