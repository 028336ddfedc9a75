/*
 * Throws a networked potion from the camera, or from the character without a camera, and sets the
 * thrower as its owner. The potion is also recorded in Potion.MyPotionObjects. Use only throws
 * once the 1.5 s cooldown has run out, then restarts it.
 */
using UnityEngine;

public class ThrowPotion : Ability
{
    public static GameObject PotionPrefab = Resources.Load<GameObject>("Potion");
    private const float THROW_SPEED = 800.0f;
    public const float ThrowRangeSqrd = 20.0f;
	private const float throwCooldown = 1.5f;

    public ThrowPotion(GameObject gameObject) : base(gameObject)
    {
        Cooldown = ThrowPotion.throwCooldown;

        if (ThrowPotion.PotionPrefab == null)
        {
            throw new UnityEngine.UnityException("static PotionPrefab gameObject was not set. Make sure to set it before trying to use this ability.");
        }
    }

    public override bool Use()
    {
        if (CheckCondition())
        {
            throwPotion();
            RemainingCooldown = Cooldown;
            return true;
        }
        return false;
    }

    private void throwPotion()
    {
        Character character = gameObject.GetComponent<Character>();
        Camera cam = gameObject.GetComponentInChildren<Camera>();
        Vector3 forward;
        Vector3 position;
        // The camera gives the aim direction and start point when present. Otherwise the
        // character's own facing and position are used.
        if (cam != null)
        {
            forward = cam.transform.forward;
            position = cam.transform.position;
        }
        else
        {
            forward = gameObject.GetComponentInChildren<Character>().transform.forward;
            position = gameObject.GetComponentInChildren<Character>().transform.position;
        }

        GameObject potion = PhotonNetwork.Instantiate("Potion", position, gameObject.transform.localRotation, 0);
		
		Potion.MyPotionObjects.Add(potion);
		
        // The throw adds the thrower's movement velocity to the 800-unit forward push. Scaling by
        // the rigidbody's mass makes the resulting acceleration the same whatever the potion
        // weighs.
        potion.rigidbody.AddForce((forward * THROW_SPEED + character.Inputs.MovementDir * character.MoveSpeed) * potion.rigidbody.mass);
        Potion p = potion.GetComponent<Potion>();
        // Owner links the potion back to the character that threw it.
        p.Owner = character;
    }
}
