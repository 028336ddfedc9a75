/*
 * Decision node that is true when the own team's score, Resolve when human and Bloodlust when
 * lycan, exceeds 600 points.
 */
using UnityEngine;

public class IsWinning : Node
{

    public IsWinning(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsWinning(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public IsWinning(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsWinning(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        float minPoints = 600f;
        float points = ((bool)AIData[global::AIData.isHuman]) ? GameManager.Resolve : GameManager.Bloodlust;
        // This is strictly greater, so exactly 600 gives false.
        return points > minPoints;
    }
}
