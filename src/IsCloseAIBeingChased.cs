/*
 * Decision node that is true when some teammate with a DescisionTreeNPC has its target set to the
 * closestEnemyAI value that IsCloseAI stored earlier.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Check if close AI is being chased
/// Run this after IsCloseAI
/// </summary>
public class IsCloseAIBeingChased : Node {

    public IsCloseAIBeingChased(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsCloseAIBeingChased(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public IsCloseAIBeingChased(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public IsCloseAIBeingChased(State trueChild, State falseChild) : base(trueChild, falseChild) { }


    protected override bool decision(GameObject gameObject)
    {
        // The indexer throws KeyNotFoundException unless IsCloseAI has already written
        // closestEnemyAI into this tree's dictionary.
        GameObject AICloseEnemy = AIData[global::AIData.closestEnemyAI] as GameObject;
        List<GameObject> ourTeam = ((bool)AIData[global::AIData.isHuman]) ? Human.ActiveHumans : Lycan.ActiveLycans;
        GameObject target;
        DescisionTreeNPC ai;
        for (int i = 0; i < ourTeam.Count; i++)
        {
            // Team members without this component are skipped.
            ai = ourTeam[i].GetComponent<DescisionTreeNPC>();
            if (ai != null)
            {
                // If this AI is on the list, its own target from the shared dictionary counts as
                // well.
                target = ai.root.AIData[global::AIData.target] as GameObject;
                // The null check stops a null closestEnemyAI from matching a teammate that has no
                // target.
                if (target != null && target == AICloseEnemy)
                    return true;
            }
        }
        return false;
    }
}
