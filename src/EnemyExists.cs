/*
 * Decision node that scans the opposing team's active list, stores its nearest member as
 * potentialTarget, and is true when any enemy was found.
 */
using UnityEngine;
using System.Collections.Generic;
public class EnemyExists : Node
{
    public EnemyExists(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public EnemyExists(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public EnemyExists(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public EnemyExists(State trueChild, State falseChild) : base(trueChild, falseChild) { }


    protected override bool decision(GameObject gameObject)
    {
        List<GameObject> otherTeam;
        // isHuman must already be set earlier in this evaluation, because it picks which list
        // counts as the other team.
        if ((bool)AIData[global::AIData.isHuman])
            otherTeam = Lycan.ActiveLycans;
        else
            otherTeam = Human.ActiveHumans;
        float closestDistance = float.MaxValue;
        float distance;
        for (int i = 0; i < otherTeam.Count; i++)
        {
            distance = (gameObject.transform.position - otherTeam[i].transform.position).sqrMagnitude;
            // Using <= lets ties pick the later entry.
            if (distance <= closestDistance)
            {
                AIData[global::AIData.potentialTarget] = otherTeam[i];
                closestDistance = distance;
            }
        }

        // With an empty team the loop never runs and closestDistance stays at float.MaxValue. The
        // result is then false, and potentialTarget is left as it was.
        return closestDistance < float.MaxValue;
    }
}
