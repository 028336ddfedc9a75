/*
 * Decision node whose test ignores the character and always returns false, so any tree using it
 * always takes its false child.
 */
using UnityEngine;

public class BeingChased : Node
{
    public BeingChased(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public BeingChased(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public BeingChased(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public BeingChased(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        return false;
    }
}
