/*
 * Decision node that branches on the condition check of the character's second ability, which must
 * be a PlaceTrap.
 */
using UnityEngine;
public class HaveTrap : Node
{
    public HaveTrap(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public HaveTrap(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public HaveTrap(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public HaveTrap(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        var character = gameObject.GetComponent<Character>();
        // The cast throws if slot 1 holds a different ability type.
        PlaceTrap trap = (PlaceTrap)character.abilities[1];
        return trap.CheckCondition();
    }
}
