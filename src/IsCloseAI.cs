/*
 * Decision node that finds the nearest AI-controlled enemy and records it as both potentialTarget
 * and closestEnemyAI. It is true when that enemy's squared distance is within searchRadius.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Check if an enemy AI is close
/// </summary>
public class IsCloseAI : Node
{
    /// <summary>
    /// This is a squared radius: 1000 is about 31.6 units.
    /// </summary>
    const float searchRadius = 1000;
    public IsCloseAI(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsCloseAI(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public IsCloseAI(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsCloseAI(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        List<GameObject> otherTeam = ((bool)AIData[global::AIData.isHuman]) ? Lycan.ActiveLycans : Human.ActiveHumans;
        Vector3 myPos = gameObject.transform.position;
        float distance;
        float closestDistance = float.MaxValue;
        // This also creates the key, which initializeAIData does not add, so IsCloseAIBeingChased
        // run afterwards finds null rather than a stale object or a missing key.
        AIData[global::AIData.closestEnemyAI] = null;
        for (int i = 0; i < otherTeam.Count; i++)
        {
            if (otherTeam[i].GetComponent<AIControlled>() != null)
            {
                distance = (otherTeam[i].transform.position - myPos).sqrMagnitude;
                // Strict < keeps the earlier of tied enemies, and potentialTarget changes only if
                // an AI enemy exists.
                if (distance < closestDistance)
                {
                    AIData[global::AIData.potentialTarget] = otherTeam[i];
                    AIData[global::AIData.closestEnemyAI] = otherTeam[i];
                    closestDistance = distance;
                }
            }
        }
        // With no AI enemy, closestDistance stays at float.MaxValue and the result is false.
        return closestDistance <= searchRadius;
    }
}
