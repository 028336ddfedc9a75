using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Check whether or not any enemy player exists
/// ONLY SET UP TO CHECK FOR PLAYER NOT AI (hence "PLAYER")
/// </summary>
public class ExistsEnemyPlayer : Node {

    public ExistsEnemyPlayer(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public ExistsEnemyPlayer(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public ExistsEnemyPlayer(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public ExistsEnemyPlayer(State trueChild, State falseChild) : base(trueChild, falseChild) { }


	/// <summary>
	/// The opposite test: an enemy with no AIControlled component counts as a player.
	/// </summary>
	protected override bool decision(GameObject gameObject)
	{
        // Enemy team is picked by isHuman, which must already be set this run.
        List<GameObject> otherTeam = ((bool)AIData[global::AIData.isHuman]) ? Lycan.ActiveLycans : Human.ActiveHumans;
		for (int i = 0; i < otherTeam.Count; i++)
		{
			if (otherTeam[i].GetComponent<AIControlled>() == null)
				return true;
		}
		return false;
	}
}
