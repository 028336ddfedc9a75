/*
 * Does its work in Update, not in Use, which always returns false. While the sprint input is held
 * and the character moves, MoveSpeed is scaled by 1.5 and stamina drains one unit per second, so a
 * full bar lasts 6 s. When not sprinting and off cooldown, stamina regenerates at 0.5 per second.
 * Running dry triggers the 2 s cooldown and blocks sprinting until stamina climbs back above 0.6.
 */
using UnityEngine;

public class Sprint : Ability
{
	public float stamina {get; protected set;}

	public bool sprinting;
	public const float SPRINT_MOD = 1.5f;
	public const float MAX_STAMINA = 6f;
	private bool emptiedStamina;
	private const float STAMINA_REGEN_MOD = 0.5f;
	private const float STAMINA_MIN_BEFORE_RUN = 0.6f;
	
	Character character;

	public Sprint(GameObject gameObject) : base(gameObject)
	{
		Cooldown = 2.0f;
		stamina = Sprint.MAX_STAMINA;
		character = gameObject.GetComponent<Character>();
	}
	
	public override void Update()
	{
		base.Update();
		
		if (sprinting == false)
		{
			// Regeneration waits for the cooldown, so after emptying the bar it takes 2 s plus 1.2
			// s to pass 0.6 again.
			if (base.CheckCondition() == true)
			{
				stamina += STAMINA_REGEN_MOD * Time.deltaTime;
				if (stamina > STAMINA_MIN_BEFORE_RUN) 
				{
					emptiedStamina = false;
				}
				if (stamina > Sprint.MAX_STAMINA)
				{
					stamina = Sprint.MAX_STAMINA; 
				}
			}
		}
		
		if (stamina < STAMINA_MIN_BEFORE_RUN && sprinting == false)
		{
			emptiedStamina = true;
		}
		
		if (character.Inputs.Sprint && emptiedStamina == false)
		{
			bool standStill = false;
			// A 100 percent slow counts as standing still, so no stamina is spent while rooted.
			foreach (Slow slow in character.gameObject.GetComponents<Slow>())
			{
				if(slow.PercentSlow == 100)
				{
					standStill = true;
				}
			}
			
			if (standStill || character.Inputs.MovementDir == Vector3.zero) 
			{ 
				sprinting = false; 
			}
			else
			{		
				sprinting = true;
				character.MoveSpeed *= SPRINT_MOD;
				stamina -= Time.deltaTime;
				if (stamina < 0)
				{
					RemainingCooldown = Cooldown; 
					emptiedStamina = true;
					sprinting = false;
				}
			}
		}
		else if (character.Inputs.Sprint == false)
		{
			sprinting = false; 
		}
	}
	
	public override bool CheckCondition()
	{
		return base.CheckCondition() && stamina > 0 && character.Inputs.Sprint;
	}
	
	public override bool Use()
	{
		return false;
	}
}
