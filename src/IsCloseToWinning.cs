/*
 * Decision node that is true when the own team's score, Resolve for humans and Bloodlust for
 * lycans, reaches winPercent of a 1200 point maximum.
 */
using UnityEngine;

public class IsCloseToWinning : Node
{

    public const float winPercent = 0.75f;

    public IsCloseToWinning(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsCloseToWinning(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public IsCloseToWinning(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsCloseToWinning(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        float maxPoints = 1200f;
        float points = ((bool)AIData[global::AIData.isHuman]) ? GameManager.Resolve : GameManager.Bloodlust;
        // 0.75 × 1200 = 900, so 900 points or more gives true.
        return points >= maxPoints * winPercent;
    }
}
