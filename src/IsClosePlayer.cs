/*
 * Decision node that finds the nearest enemy without AIControlled and stores it as potentialTarget
 * and closestEnemyPlayer. It returns true when its squared distance is below searchRadius.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Check if an enemy player is close
/// </summary>
public class IsClosePlayer : Node
{
    /// <summary>
    /// This is squared, so 2000 corresponds to about 44.7 units.
    /// </summary>
    const float searchRadius = 2000;
    public IsClosePlayer(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsClosePlayer(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public IsClosePlayer(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsClosePlayer(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        List<GameObject> otherTeam = ((bool)AIData[global::AIData.isHuman]) ? Lycan.ActiveLycans : Human.ActiveHumans;
        Vector3 myPos = gameObject.transform.position;
        float distance;
        float closestDistance = float.MaxValue;
        // This also creates the key, which initializeAIData lacks, so IsClosestPlayerBeingChased
        // finds null instead of a stale object or a missing key.
        AIData[global::AIData.closestEnemyPlayer] = null;
        for (int i = 0; i < otherTeam.Count; i++)
        {
            if (otherTeam[i].GetComponent<AIControlled>() == null)
            {
                distance = (otherTeam[i].transform.position - myPos).sqrMagnitude;
                // Strict <, so the first of equally distant players wins, and potentialTarget is
                // untouched when no player enemy exists.
                if (distance < closestDistance)
                {
                    AIData[global::AIData.potentialTarget] = otherTeam[i];
                    AIData[global::AIData.closestEnemyPlayer] = otherTeam[i];
                    closestDistance = distance;
                }
            }
        }
        // No player enemy leaves float.MaxValue, giving false; unlike IsCloseAI, a distance
        // exactly at the radius fails here.
        return closestDistance < searchRadius;
    }
}
