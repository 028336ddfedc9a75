/*
 * Holds a stock of up to four bear traps for placing. Each successful Use spawns a networked trap
 * one unit in front of the owner, spends one trap and starts a 2 s cooldown. Update regains one
 * trap every 30 s while the stock is below the maximum.
 */
using UnityEngine;

public class PlaceTrap : Ability
{
	public static GameObject TrapPrefab = Resources.Load<GameObject>("BearTrap");
	public const int MaxTraps = 4;
	private const float TRAP_REFRESH = 30f;
	private float trapRefreshTimer = 0.0f;
	private const float PLACING_COOLDOWN = 2.0f;
	
	public int numTraps { get;private set; }
	
	public PlaceTrap(GameObject gameObject) : base(gameObject)
	{
		Cooldown = 2.0f;
		numTraps = PlaceTrap.MaxTraps;

		if (PlaceTrap.TrapPrefab == null)
		{
			throw new UnityEngine.UnityException("static TrapPrefab gameObject was not set. Make sure to set it before trying to use this ability.");
		}
	}

	public override bool CheckCondition ()
	{
		return base.CheckCondition() && numTraps > 0;
	}

	public override void Update ()
	{
		base.Update();

		if (numTraps <  PlaceTrap.MaxTraps)
		{
			this.trapRefreshTimer += Time.deltaTime;

			// The timer only runs while the stock is below the maximum and resets after each
			// refill. Going from 2 traps back to 4 takes 60 s.
			if (this.trapRefreshTimer >= TRAP_REFRESH)
			{
				numTraps++;
				this.trapRefreshTimer = 0.0f;
			}
		}
	}
	
	public override bool Use()
	{
		if(CheckCondition() == false)
		return false;
		
		SetTrap();
		
		RemainingCooldown = Cooldown;
		numTraps--;
		return true;
	}
	
	private void SetTrap()
	{
		// Registering the trap in Trap.LocalTraps is what lets GameManager.roundEnded destroy it
		// through PhotonNetwork.Destroy.
		Trap.LocalTraps.Add(
			PhotonNetwork.Instantiate(
				"BearTrap", 
				gameObject.transform.position + gameObject.transform.forward, 
				gameObject.transform.localRotation, 
				0
				)
			);
		SoundManager.playTrapSet(gameObject.transform.position);
	}
}
