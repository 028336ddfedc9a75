/*
 * Decision node whose test never inspects the character and always returns false, so its false
 * child is always chosen.
 */
using UnityEngine;
public class TrapNearBy : Node
{
    public TrapNearBy(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public TrapNearBy(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public TrapNearBy(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public TrapNearBy(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        return false;
    }
}
