/*
 * Checks each ability inside a running match started by Play.Match, driving characters through
 * their Inputs flags or by calling an ability's Use directly, then advancing time with
 * Play.Seconds. Cpu hands out AI-controlled team members that no earlier call in the same test has
 * taken, recording them in used. Cycle forces the day cycle through the GameManager's switchCycle
 * RPC. Kills reads credit from the AnalyticsManager so tests can tell a direct hit from a splash.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Two CPUs of the running match, held still and placed side by side, away from the others.</summary>
public class AbilityTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this list starts empty in each one.
	/// </summary>
	readonly System.Collections.Generic.List<GameObject> used = new System.Collections.Generic.List<GameObject>();

	Character Cpu(System.Collections.Generic.List<GameObject> team, Vector3 at)
	{
		// First throws if every AI-controlled member of the team is already taken.
		GameObject cpu = team.First(g => g.GetComponent<AIControlled>() != null && !used.Contains(g));
		used.Add(cpu);
		Character c = Play.Still(cpu);
		// With identity rotation the character faces +z, which the bite tests rely on to aim at a
		// human placed further along z.
		c.transform.position = at;
		c.transform.rotation = Quaternion.identity;
		return c;
	}

	static void Cycle(GameManager.Cycle cycle)
	{
		// The RPC carries only a bool: true for HUMANSTRONG and false for any other cycle.
		GameObject.Find("GameManager").GetPhotonView().RPC("switchCycle", PhotonTargets.All, cycle == GameManager.Cycle.HUMANSTRONG);
	}

	static int Kills(Character c) { return GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>().NameToRecord[c.PlayerName].Kills; }

	[Fact]
	public void BiteConvertsHumanInReachWhenLycansAreStrong()
	{
		Play.Match();
		Cycle(GameManager.Cycle.LYCANSTRONG);
		// The human stands 1.5 units straight ahead of the lycan.
		Character lycan = Cpu(Lycan.ActiveLycans, new Vector3(60, 1, 60)), human = Cpu(Human.ActiveHumans, new Vector3(60, 1, 61.5f));
		lycan.Inputs.OffensiveAbility = true;
		Play.Seconds(0.1f);
		Assert.True(human.Inputs.IsTurning);
		Assert.Equal(1, Kills(lycan));
		Assert.Contains(AudioSource.played, p => p.Contains("LycanBite"));
	}

	[Fact]
	public void BiteNeedsLycanCycleReachSightConeAndCooldown()
	{
		Play.Match();
		Character lycan = Cpu(Lycan.ActiveLycans, new Vector3(60, 1, 60)), human = Cpu(Human.ActiveHumans, new Vector3(60, 1, 61.5f));
		// The cycle flips after the pair is placed, so the bite below must fail for lack of a
		// lycan cycle.
		Cycle(GameManager.Cycle.HUMANSTRONG);
		lycan.Inputs.OffensiveAbility = true;
		Play.Seconds(0.1f);
		Assert.False(human.Inputs.IsTurning);
		// A separate Bite on the same lycan lets HumanInRange be probed without the input path.
		Bite bite = new Bite(lycan.gameObject);
		// At 3 units away the human is out of reach. At 2 units it is in reach, but the wall at z
		// 61 blocks the line.
		human.transform.position = new Vector3(60, 1, 63);
		Assert.Null(bite.HumanInRange());
		human.transform.position = new Vector3(60, 1, 62);
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(60, 1, 61);
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
		Assert.Null(bite.HumanInRange());
		Object.Destroy(wall);
		// Unity removes a destroyed object only after the current frame, so a step is needed
		// before the wall stops blocking.
		Play.Seconds(0.05f);
		Assert.Same(human.gameObject, bite.HumanInRange());
		Character sam = Play.Of(Play.Player);
		sam.transform.position = new Vector3(60, 1, 60.5f);
		// Turned 180 degrees, the player faces -z, so the human at z 62 is behind it and outside
		// the sight cone.
		sam.transform.rotation = Quaternion.Euler(0, 180, 0);
		Assert.Null(new Bite(sam.gameObject).HumanInRange());
		Assert.True(bite.Use());
		// An immediate second use is refused while the first use's cooldown runs.
		Assert.False(bite.Use());
	}

	[Fact]
	public void ScentHighlightsHumansForFourSecondsOnLocalLycan()
	{
		Play.Match();
		Character sam = Play.Of(Play.Player);
		if (sam.Inputs.IsHuman)
		{
			// A human player first clicks to lock the cursor, presses T, and waits out the turn so
			// that Scent belongs to it.
			Play.Run("0.1 click 10 10\n0.2 key T\n3.5 end");
		}
		Assert.True(sam.Inputs.IsLycan);
		Play.Run("0.1 click 10 10\n0.2 key Mouse1\n0.4 end");
		Material skin = Human.ActiveHumans[0].GetComponentInChildren<Renderer>().materials[0];
		Assert.Equal("Toon/Basic Outline", skin.shader.name);
		Assert.False(sam.abilities[1].Use());
		Play.Seconds(4);
		Assert.Equal("Bumped Specular", skin.shader.name);
		// About 4.2 seconds after the use, 15 to 16 seconds of cooldown should remain.
		Assert.InRange(sam.abilities[1].RemainingCooldown, 15f, 16f);
	}

	[Fact]
	public void SprintSpeedsUpUntilStaminaRunsOutThenLocks()
	{
		Play.Match();
		Character human = Cpu(Human.ActiveHumans, new Vector3(60, 1, 60));
		human.Inputs.Sprint = true;
		human.Inputs.MovementDir = Vector3.forward;
		Play.Seconds(1);
		Sprint sprint = (Sprint)human.abilities[2];
		Assert.Equal(human.BaseMoveSpeed * 1.5f, human.MoveSpeed, 2);
		// Stamina is expected near 5 after one second of sprinting. The next 5.1 seconds drain it
		// and end the sprint.
		Assert.Equal(5f, sprint.stamina, 1);
		Play.Seconds(5.1f);
		Assert.False(sprint.sprinting);
		Assert.Equal(human.BaseMoveSpeed, human.MoveSpeed);
		human.Inputs.Sprint = false;
		// A 2.5-second rest is not enough to unlock sprinting. The further rest brings it to about
		// 4.1 seconds, after which sprinting works again.
		Play.Seconds(2.5f);
		human.Inputs.Sprint = true;
		Play.Seconds(0.1f);
		Assert.False(sprint.sprinting);
		human.Inputs.Sprint = false;
		Play.Seconds(1.5f);
		human.Inputs.Sprint = true;
		Play.Seconds(0.1f);
		Assert.True(sprint.sprinting);
	}

	[Fact]
	public void PotionTurnsLycanItHitsAndCreditsThrower()
	{
		Play.Match();
		Cycle(GameManager.Cycle.HUMANSTRONG);
		// The CPU keeps facing +z, so the lycan 3 units ahead is in the throw's path.
		Character human = Cpu(Human.ActiveHumans, new Vector3(60, 1, 60)), lycan = Cpu(Lycan.ActiveLycans, new Vector3(60, 1, 63));
		human.Inputs.OffensiveAbility = true;
		Play.Seconds(0.05f);
		human.Inputs.OffensiveAbility = false;
		Play.Seconds(0.5f);
		Assert.True(lycan.Inputs.IsTurning);
		Assert.Equal(1, Kills(human));
		// A potion that hits is removed at once, leaving no tracked potion objects.
		Assert.Empty(Potion.MyPotionObjects);
	}

	[Fact]
	public void PotionBreaksOnGroundIntoSplashThatTurnsNearLycans()
	{
		Play.Match();
		Cycle(GameManager.Cycle.HUMANSTRONG);
		Character human = Cpu(Human.ActiveHumans, new Vector3(60, 1, 60)), lycan = Cpu(Lycan.ActiveLycans, new Vector3(67, 1, 61.2f));
		// Facing +x, the throw lands short of the lycan, which stands 7 units along x and 1.2 off
		// the line, so only the splash can reach it.
		human.transform.rotation = Quaternion.Euler(0, 90, 0);
		Assert.True(human.abilities[0].Use());
		Assert.False(human.abilities[0].Use());
		Play.Seconds(0.5f);
		Assert.Contains(AudioSource.played, p => p.Contains("GlassBreaks"));
		Assert.True(lycan.Inputs.IsTurning);
		// A splash conversion gives the thrower no kill.
		Assert.Equal(0, Kills(human));
	}

	[Fact]
	public void TrapsLimitedRechargedAndHoldOnlyLycans()
	{
		Play.Match();
		Character human = Cpu(Human.ActiveHumans, new Vector3(60, 1, 60));
		// Every CPU is frozen so that none wanders onto the trap during the test.
		foreach (GameObject cpu in Character.ActiveCharacters.Where(g => g.GetComponent<AIControlled>() != null))
		{
			Play.Still(cpu);
		}
		PlaceTrap traps = (PlaceTrap)human.abilities[1];
		Assert.True(traps.Use());
		Assert.False(traps.Use());
		Play.Seconds(1);
		GameObject trap = Trap.LocalTraps.Single();
		Assert.Equal(0.5f, trap.transform.position.y, 1);
		Character other = Cpu(Human.ActiveHumans.Where(g => g != human.gameObject).ToList(), trap.transform.position + Vector3.up);
		Play.Seconds(0.1f);
		Assert.NotNull(trap.GetComponent<BearTrap>());
		Assert.Equal(other.BaseMoveSpeed, other.MoveSpeed);
		Character lycan = Cpu(Lycan.ActiveLycans, trap.transform.position + Vector3.up);
		Play.Seconds(0.1f);
		// Unity's overloaded == reports a destroyed object as null, so the trap is consumed by the
		// lycan it held.
		Assert.True(trap == null);
		Assert.Equal(0f, lycan.MoveSpeed);
		Play.Seconds(4);
		Assert.Equal(lycan.BaseMoveSpeed, lycan.MoveSpeed);
		// Three more uses, each after the 2.1-second cooldown, empty the stock; four traps in all
		// have now been used.
		for (int i = 0; i < 3; i++)
		{
			Play.Seconds(2.1f);
			Assert.True(traps.Use());
		}
		Assert.Equal(0, traps.numTraps);
		Play.Seconds(2.1f);
		Assert.False(traps.Use());
		// Thirty seconds restore exactly one trap.
		Play.Seconds(30);
		Assert.Equal(1, traps.numTraps);
	}

	[Fact]
	public void WaterSlowsUntilLeavingAndStunsStack()
	{
		Play.Match();
		// At this spot the human is expected to be slowed to 0.7 times its base speed, and it
		// regains full speed once moved out.
		Character human = Cpu(Human.ActiveHumans, new Vector3(50, 1, 30));
		Play.Seconds(0.5f);
		Assert.Equal(human.BaseMoveSpeed * 0.7f, human.MoveSpeed, 2);
		human.transform.position = new Vector3(60, 1, 60);
		Play.Seconds(0.1f);
		Assert.Equal(human.BaseMoveSpeed, human.MoveSpeed);
		// Each Stun component adds to StunnedCount and drops off after its own Duration, so the
		// counts fall 2, 1, 0 at one-second steps.
		human.gameObject.AddComponent<Stun>().Duration = 1;
		human.gameObject.AddComponent<Stun>().Duration = 2;
		Play.Seconds(0.1f);
		Assert.Equal(2, human.StunnedCount);
		Assert.Equal(0f, human.MoveSpeed);
		Play.Seconds(1);
		Assert.Equal(1, human.StunnedCount);
		Play.Seconds(1);
		Assert.Equal(0, human.StunnedCount);
		Assert.Equal(human.BaseMoveSpeed, human.MoveSpeed);
	}
}
