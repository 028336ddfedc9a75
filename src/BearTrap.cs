/*
 * Reacts when a character whose inputs report IsLycan enters the trigger: it plays the hit sound
 * and adds a Slow with Duration 4 and PercentSlow 100.
 */
using UnityEngine;

/// <summary>
/// Bear trap.
/// </summary>
public class BearTrap:Trap 
{
	protected override void Start ()
	{
		rigidbody.freezeRotation = true;
		base.Start();
	}

	protected override void Update ()
	{

	}
	
	public override void OnTriggerEnter(Collider c)
	{
		Character character = c.gameObject.GetComponent<Character>();
		
		if(character != null && character.Inputs.IsLycan)
		{
			SoundManager.playWolfHitByBearTrap(transform.position);

			//Add Slow buff
			Slow slow = c.gameObject.AddComponent<Slow>();
			slow.Duration = 4;
			slow.PercentSlow = 100;
			
			// Only the client whose LocalTraps holds this trap removes it from the list and
			// network-destroys it; on other clients the trap stays.
			if (LocalTraps.Contains(this.gameObject))
			{
				LocalTraps.Remove(this.gameObject);
				PhotonNetwork.Destroy(this.gameObject);
			}
		}
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {}
}
