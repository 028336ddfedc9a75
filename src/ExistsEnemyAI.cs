using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Check whether or not any enemy AI exists
/// ONLY SET UP TO CHECK FOR AI CURRENTLY NOT PLAYERS (hence "AI")
/// </summary>
public class ExistsEnemyAI : Node
{
    public ExistsEnemyAI(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public ExistsEnemyAI(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public ExistsEnemyAI(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public ExistsEnemyAI(State trueChild, State falseChild) : base(trueChild, falseChild) { }


    /// <summary>
    /// Counts only enemies with an AIControlled component, meaning computer-driven ones.
    /// </summary>
    protected override bool decision(GameObject gameObject)
    {
        // Enemy team is picked by isHuman, which must already be set this run.
        List<GameObject> otherTeam = ((bool)AIData[global::AIData.isHuman]) ? Lycan.ActiveLycans : Human.ActiveHumans;
        for (int i = 0; i < otherTeam.Count; i++)
        {
            if (otherTeam[i].GetComponent<AIControlled>() != null)
                return true;
        }
        return false;
    }
}
