/*
 * Decision node that is true when some teammate with a DescisionTreeNPC targets the
 * closestEnemyPlayer that IsClosePlayer stored earlier.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Check if Closet player is being chased
/// Run this after IsClosePlayer
/// </summary>
public class IsClosestPlayerBeingChased : Node
{
    public IsClosestPlayerBeingChased(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsClosestPlayerBeingChased(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public IsClosestPlayerBeingChased(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsClosestPlayerBeingChased(State trueChild, State falseChild) : base(trueChild, falseChild) { }


    protected override bool decision(GameObject gameObject)
    {
        // This throws KeyNotFoundException if IsClosePlayer has not yet written closestEnemyPlayer
        // into this tree's dictionary.
        GameObject playerCloseEnemy = AIData[global::AIData.closestEnemyPlayer] as GameObject;
        List<GameObject> ourTeam = ((bool)AIData[global::AIData.isHuman]) ? Human.ActiveHumans : Lycan.ActiveLycans;
        GameObject target;
        DescisionTreeNPC ai;
        for (int i = 0; i < ourTeam.Count; i++)
        {
            // Members lacking this component are passed over.
            ai = ourTeam[i].GetComponent<DescisionTreeNPC>();
            if (ai != null)
            {
                // If this AI is in ourTeam, its own target from the shared dictionary is checked
                // too.
                target = ai.root.AIData[global::AIData.target] as GameObject;
                // A null closestEnemyPlayer cannot match, because null targets are rejected first.
                if (target != null && target == playerCloseEnemy)
                    return true;
            }
        }
        return false;
    }
}
