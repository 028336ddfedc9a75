/*
 * Decision node that takes its true branch while GameManager.currentRoundTime is below 3, ignoring
 * the character it is given.
 */
using UnityEngine;

public class CycleAboutToSwitch : Node
{
    const float CloseEnoughPercentage = .10f;
    public CycleAboutToSwitch(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public CycleAboutToSwitch(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public CycleAboutToSwitch(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public CycleAboutToSwitch(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        // The comparison is strictly less than, so a value of exactly 3 still gives false.
        return GameManager.currentRoundTime < 3f;
    }
}
