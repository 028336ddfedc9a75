/*
 * Decision node that compares the squared distance to the stored potential target against
 * Lycan.BaseSpeed.
 */
using UnityEngine;
public class InAttackRange : Node
{
    public InAttackRange(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public InAttackRange(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public InAttackRange(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public InAttackRange(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        // Starting at float.MaxValue means a null potentialTarget yields false for any finite
        // threshold.
        float distance = float.MaxValue;
        GameObject target = AIData[global::AIData.potentialTarget] as GameObject;
        if (target != null)
        {
            distance = Vector3.SqrMagnitude(gameObject.transform.position - target.transform.position);
        }
        return distance < Lycan.BaseSpeed;
    }

}
