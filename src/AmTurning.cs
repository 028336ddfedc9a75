/*
 * Decision node that is true while the character's turning GameObject is active in the hierarchy.
 * It stores that flag under isTurning in the shared AIData.
 */
using UnityEngine;

public class AmTurning : Node {

	public AmTurning(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
	public AmTurning(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
	public AmTurning(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
	public AmTurning(State trueChild, State falseChild) : base(trueChild, falseChild) { }

	protected override bool decision(GameObject gameObject)
	{
        Character character = gameObject.GetComponent<Character>();
		bool turningActive = character.TurningGameObject.activeInHierarchy;
        // AmCurrentlyPowerful reads isTurning, so it relies on this write happening earlier in the
        // same evaluation.
        AIData[global::AIData.isTurning] = turningActive;
		return turningActive;
	}
}
