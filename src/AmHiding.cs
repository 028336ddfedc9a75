/*
 * Decision node that branches on whether the character's current AI state, read from its AIState
 * component, is a DoNothing state.
 */
using UnityEngine;
public class AmHiding : Node
{
    public AmHiding(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public AmHiding(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public AmHiding(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public AmHiding(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        AIState character = gameObject.GetComponent<AIState>();
        // This is an exact type match, so a subclass of DoNothing gives false, and a null state
        // throws on GetType.
        return character.state.GetType() == typeof(DoNothing);
    }

}
