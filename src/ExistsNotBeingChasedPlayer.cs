/*
 * Decision node that finds the nearest enemy without AIControlled that no AI teammate currently
 * targets. It resets its own target, collects those enemies and its AI teammates, and discards
 * every enemy named in a teammate's root AIData. It then records the closest remaining enemy as
 * potentialTarget and returns true, or returns false if the list empties.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Check  if there is any enemy Player not being chased currently by other AI teammates
/// </summary>
public class ExistsNotBeingChasedPlayer : Node {

    public ExistsNotBeingChasedPlayer(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public ExistsNotBeingChasedPlayer(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public ExistsNotBeingChasedPlayer(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public ExistsNotBeingChasedPlayer(State trueChild, State falseChild) : base(trueChild, falseChild) { }


    protected override bool decision(GameObject gameObject)
    {

        List<GameObject> otherTeamPlayer = new List<GameObject>(), otherTeam, ourTeam;
        List<GameObject> ourTeamAI = new List<GameObject>();
        GameObject target = null;
        // The dictionary is shared across this tree, so clearing it here also clears root.AIData.
        // If this AI is in ourTeam, its own old target is not filtered out.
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
            // Enemies lacking AIControlled are the ones gathered, the opposite of the AI variant.
            if (otherTeam[i].GetComponent<AIControlled>() == null)
            {
                otherTeamPlayer.Add(otherTeam[i]);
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
            // Each teammate with AIControlled must also carry a DescisionTreeNPC whose root
            // exists, or this throws.
            target = ourTeamAI[i].GetComponent<DescisionTreeNPC>().root.AIData[global::AIData.target] as GameObject;
            if (target != null)
            {
                // Only one occurrence is removed, and repeated targets simply miss.
                otherTeamPlayer.Remove(target);
            }
        }
        if (otherTeamPlayer.Count > 0)
        {
            float closestDistance = float.MaxValue;
            float distance;
            target = null;
            for (int i = 0; i < otherTeamPlayer.Count; i++)
            {
                distance = (otherTeamPlayer[i].transform.position - gameObject.transform.position).sqrMagnitude;
                // Because of <=, equal distances favour the later entry.
                if (distance <= closestDistance)
                {
                    target = otherTeamPlayer[i];
                    closestDistance = distance;
                }
            }
            AIData[global::AIData.potentialTarget] = target;
            // Any remaining untargeted enemy gives true regardless of range.
            return true;
        }
        return false;
    }
}
