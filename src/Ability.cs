using UnityEngine;

public abstract class Ability
{
	public const int OffensiveAbilityIndex = 0;
	public const int UtilityAbilityIndex = 1;
	public const int SprintAbilityIndex = 2;

	/// <summary>
	/// Full cooldown in seconds; RemainingCooldown counts down to it from each successful use.
	/// </summary>
	public float Cooldown { get; protected set; }
	public float RemainingCooldown { get; protected set; }
	public GameObject gameObject { get; protected set; }

	/// <summary>
	/// Use the ability associated with this ability object.
	/// </summary>
	/// <returns>Whether or not the ability was successfully cast</returns>
	public abstract bool Use();

	/// <summary>
	/// Initializes a new instance of the <see cref="Ability"/> class.
	/// 
	/// All derived class constructors should perform initialization the following steps:
	/// -Initialize their own variables.
	/// -Call the base constructor
	/// -Perform additional initialization, if necessary (most derived constructors
	///  can skip this because the previous two steps should not need this third step)
	/// </summary>
	/// <param name="gameObject">The game object whose script is using this ability</param>
	public Ability(GameObject gameObject)
	{
		this.gameObject = gameObject;
		this.RemainingCooldown = 0.0f;
	}

	public virtual void Update()
	{
		// May end slightly below zero; CheckCondition treats any value at or below zero as ready.
		if(RemainingCooldown > 0)
		RemainingCooldown -= Time.deltaTime;
	}

	///<summary>
	/// CheckCondition is used to check whether the ability passes all conditions
	/// that will allow it to be cast
	/// </summary>
	/// <returns>Returns true if the ability will be able to be cast</returns>
	public virtual bool CheckCondition()
	{
		return RemainingCooldown <= 0;
	}

	/// <summary>
	/// End is a stub function that is meant to be overridden to end any custom 
	/// functionality in an ability that needs to ended when its useful "effect"
	/// has ended.
	/// </summary>
	public virtual void End()
	{
	}
}
