/*
 * Pathing state that chases the potential target picked by earlier decision nodes. It publishes
 * that object as this AI's target, presses attack while the target is in range, and re-paths when
 * it nears its destination.
 */
using UnityEngine;

public class Chase : PathingState
{
    public Chase(GameObject gameObject, StateInfo stateInfo)
        : base(gameObject, stateInfo)
    {
    }

    public override void initialize()
    {
        pathTarget = AIData[global::AIData.potentialTarget] as GameObject;
        if (pathTarget == null)
            throw new UnityException("AI unable to find potential target to chase");
        // Other AIs read target so they avoid chasing the same enemy, so it is set as soon as the
        // chase starts.
        AIData[global::AIData.target] = pathTarget;
		agent.avoidancePriority = 99;
        character.Inputs.UtilityAbility = false;
		base.initialize();
    }

    public override void Update()
    {
        float myRange = (pathTarget.transform.position - gameObject.transform.position).sqrMagnitude;
        // This is compared with a squared distance, so 20 lets a human attack within about 4.5
        // units.
        float range = ((bool)AIData[global::AIData.isHuman]) ? 20f : Bite.BiteRangeSquared;
        //if target in attack range, attack 
        if (myRange < range)
        {
            character.Inputs.OffensiveAbility = true;
        }
        else
        {
            character.Inputs.OffensiveAbility = false;
        }
        float distance = (gameObject.transform.position - agent.destination).sqrMagnitude;

        if (distance < arriveDistance)
            agent.SetDestination(pathTarget.transform.position);
    }
}
