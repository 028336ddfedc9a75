/*
 * Decision node whose test ignores the character and always returns false, so a tree using it
 * always follows its false child.
 */
using UnityEngine;
public class SafeToSetTrap : Node
{
    public SafeToSetTrap(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public SafeToSetTrap(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public SafeToSetTrap(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public SafeToSetTrap(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        return false;
    }
}
