using UnityEngine;

/// <summary>
/// Check if it is the lycan-strong cycle and I'm a lycan, or if it is the human-strong cycle and I'm a human
/// </summary>
public class AmCurrentlyPowerful : Node
{
    public AmCurrentlyPowerful(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public AmCurrentlyPowerful(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public AmCurrentlyPowerful(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public AmCurrentlyPowerful(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    /// <summary>
    /// Depends on AmTurning and AmLycan running earlier in the same evaluation to fill isTurning
    /// and isHuman.
    /// </summary>
    protected override bool decision(GameObject gameObject)
    {
        if (!(bool)AIData[global::AIData.isTurning])
        {
            // && binds tighter than ||, so this reads as (lycan-strong cycle and lycan) or (human-strong
            // cycle and human).
            if (GameManager.CurrentCycle == GameManager.Cycle.LYCANSTRONG && !(bool)AIData[global::AIData.isHuman] ||
                GameManager.CurrentCycle == GameManager.Cycle.HUMANSTRONG && (bool)AIData[global::AIData.isHuman])
					return true;
        }
        return false;
    }

}
