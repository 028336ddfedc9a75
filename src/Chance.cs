/*
 * Decision node that takes its true branch at random, with a fixed probability given at
 * construction.
 */
using UnityEngine;

public class Chance : Node
{
    /// <summary>
    /// This is compared against a random value from 0 to 1, so it acts as a fraction: 0.3 yields
    /// true about 30% of the time.
    /// </summary>
    float chance;
    public Chance(Node trueChild, Node falseChild, float percentChanceForTrue) : base(trueChild, falseChild) { chance = percentChanceForTrue; }
    public Chance(Node trueChild, State falseChild, float percentChanceForTrue) : base(trueChild, falseChild) { chance = percentChanceForTrue; }
    public Chance(State trueChild, Node falseChild, float percentChanceForTrue) : base(trueChild, falseChild) { chance = percentChanceForTrue; }
    public Chance(State trueChild, State falseChild, float percentChanceForTrue) : base(trueChild, falseChild) { chance = percentChanceForTrue; }

    protected override bool decision(GameObject gameObject)
    {
        return UnityEngine.Random.Range(0f, 1f) <= chance;
    }
}
