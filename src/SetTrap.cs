/*
 * Trap-setting state: it stands still, and once the trap ability's cooldown values fall in the
 * window checked by hasSetTrapRecently, it hands control back to the decision tree.
 */
using UnityEngine;

public class SetTrap : State {
    PlaceTrap trapAbility;

    public SetTrap(UnityEngine.GameObject gameObject, StateInfo stateInfo) : base(gameObject, stateInfo) { }

    public override void initialize()
    {
        trapAbility = gameObject.GetComponent<Character>().abilities[1] as PlaceTrap;
    }
    public override void Update()
    {
        character.Inputs.MovementDir = Vector3.zero;

        if (hasSetTrapRecently(trapAbility))
        {
            gameObject.GetComponent<DescisionTreeNPC>().runDecisionTree();
        }
    }

    bool hasSetTrapRecently(PlaceTrap trap)
    {
        // This equals Cooldown minus RemainingCooldown, so it can exceed Cooldown only when
        // RemainingCooldown is below zero. Cooldown 5 with RemainingCooldown −3 gives 8, which
        // lies inside (5, 15) and returns true.
        float timeSinceTrapPlaced = -(trap.RemainingCooldown - trap.Cooldown);
        return timeSinceTrapPlaced > trap.Cooldown && timeSinceTrapPlaced < 15.0f;
    }
}
