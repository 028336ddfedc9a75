/*
 * Decision node that casts the character's second ability to PlaceTrap and then returns false
 * regardless of that ability.
 */
using UnityEngine;
public class CanSetTrap : Node
{
    public CanSetTrap(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public CanSetTrap(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public CanSetTrap(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public CanSetTrap(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        var character = gameObject.GetComponent<Character>();
        // Slot 1 must hold a PlaceTrap, or this cast throws before the return is reached.
        PlaceTrap trap = (PlaceTrap)character.abilities[1];
        return false;
    }
}
