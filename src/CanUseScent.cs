/*
 * Decision node that casts the character's second ability to Scent, asks whether its use condition
 * currently holds, and branches on the answer.
 */
using UnityEngine;

public class CanUseScent : Node
{
    public CanUseScent(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public CanUseScent(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public CanUseScent(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public CanUseScent(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        var character = gameObject.GetComponent<Character>();
        // Index 1 must hold a Scent; otherwise this cast throws.
        Scent scent = (Scent)character.abilities[1];
        return scent.CheckCondition();
    }
}
