/*
 * Decision node that is true when the current state is Hide and that state's path target lies
 * within a squared distance of closeEpsilon.
 */
using UnityEngine;

public class CloseToHide : Node
{
    /// <summary>
    /// This is a squared threshold: 200 means a real distance of about 14.1 units.
    /// </summary>
    const float closeEpsilon = 200f;

    public CloseToHide(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public CloseToHide(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public CloseToHide(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public CloseToHide(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        State hideState = gameObject.GetComponent<AIState>().state;
        if (hideState.GetType() == typeof(Hide))
        {
            return (((Hide)hideState).getCurrentPathTarget() - gameObject.transform.position).sqrMagnitude < closeEpsilon;
        }
        return false;
    }


}
