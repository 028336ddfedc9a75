/*
 * Decision node that finds the nearest AI-controlled enemy that no AI teammate is currently
 * targeting. It clears its own target, gathers the AI enemies and AI teammates, and removes every
 * enemy named as target in a teammate's root AIData. It then stores the nearest remaining enemy as
 * potentialTarget and returns true, or returns false if none remain.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Check  if there is any enemy AI not being chased currently by other AI teammates
/// </summary>
public class ExistsNotBeingChasedAI : Node
{
    public ExistsNotBeingChasedAI(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public ExistsNotBeingChasedAI(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public ExistsNotBeingChasedAI(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public ExistsNotBeingChasedAI(State trueChild, State falseChild) : base(trueChild, falseChild) { }


    protected override bool decision(GameObject gameObject)
    {

        List<GameObject> otherTeamAI = new List<GameObject>(), otherTeam, ourTeam;
        List<GameObject> ourTeamAI = new List<GameObject>();
        GameObject target = null;
        // Every node of this tree shares one dictionary, so this also clears root.AIData. If this
        // AI appears in its own team list, its previous target is therefore not excluded.
        AIData[global::AIData.target] = null;
        if ((bool)AIData[global::AIData.isHuman])
        {
            otherTeam = Lycan.ActiveLycans;
            ourTeam = Human.ActiveHumans;
        }
        else
        {
            ourTeam = Lycan.ActiveLycans;
            otherTeam = Human.ActiveHumans;
        }

        for (int i = 0; i < otherTeam.Count; i++)
        {
            // Only enemies carrying AIControlled are kept; the rest are skipped here.
            if (otherTeam[i].GetComponent<AIControlled>() != null)
            {
                otherTeamAI.Add(otherTeam[i]);
            }
        }

        for (int i = 0; i < ourTeam.Count; i++)
        {
            if (ourTeam[i].GetComponent<AIControlled>() != null)
            {
                ourTeamAI.Add(ourTeam[i]);
            }
        }


        for (int i = 0; i < ourTeamAI.Count; i++)
        {
            // Each AI teammate needs a DescisionTreeNPC with a built root, or this line throws.
            target = ourTeamAI[i].GetComponent<DescisionTreeNPC>().root.AIData[global::AIData.target] as GameObject;
            if (target != null)
            {
                // Remove drops one occurrence, and teammates sharing a target just repeat a
                // harmless miss.
                otherTeamAI.Remove(target);
            }
        }
        if (otherTeamAI.Count > 0)
        {
            float closestDistance = float.MaxValue;
            float distance;
            target = null;
            for (int i = 0; i < otherTeamAI.Count; i++)
            {
                distance = (otherTeamAI[i].transform.position - gameObject.transform.position).sqrMagnitude;
                // Because this uses <=, ties go to the later enemy in the list.
                if (distance <= closestDistance)
                {
                    target = otherTeamAI[i];
                    closestDistance = distance;
                }
            }
            AIData[global::AIData.potentialTarget] = target;
            // This is true whenever any untargeted AI enemy remains, however far away; distance
            // only decides which one becomes potentialTarget.
            return true;
        }
        return false;

    }
}
