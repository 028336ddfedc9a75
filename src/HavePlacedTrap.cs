/*
 * Decision node that casts the character's second ability to PlaceTrap and judges from its
 * cooldown values whether it was used recently.
 */
using UnityEngine;
public class HavePlacedTrap : Node
{
    public const float aiTrapResetTimer = 15f;
    public HavePlacedTrap(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public HavePlacedTrap(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public HavePlacedTrap(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public HavePlacedTrap(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        var character = gameObject.GetComponent<Character>();
        PlaceTrap trap = (PlaceTrap)character.abilities[1];
        return hasSetTrapRecently(trap);
    }

    bool hasSetTrapRecently(PlaceTrap trap)
    {
        // This equals Cooldown minus RemainingCooldown: with a Cooldown of 10 and a
        // RemainingCooldown of 4, it is 6.
        float currentTime = -(trap.RemainingCooldown - trap.Cooldown);
        // That example gives false, since 6 is not above 10. A RemainingCooldown of -2 gives 12,
        // which is above 10 and below 15, so it passes.
        return currentTime > trap.Cooldown && currentTime < aiTrapResetTimer;
    }
}
