/*
 * Checks the CPU decision logic in a running match. It samples the state types CPUs pick, the
 * NavMeshAgent speed, turning through move, and a Run state's chosen hiding place. It also reads
 * the decision tree's private run timer by reflection, and evaluates the tree root directly after
 * setting GameManager's static cycle and round time.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AiTests
{
	/// <summary>
	/// Takes the first AI-controlled member. Unlike AbilityTests, it does not track members already
	/// taken.
	/// </summary>
	static GameObject Cpu(System.Collections.Generic.List<GameObject> team) { return team.First(g => g.GetComponent<AIControlled>() != null); }

	[Fact]
	public void CpusPickStatesMoveAtTheirCharactersSpeedTurnTheShortWayAndKeepAHidingPlace()
	{
		Play.Match();
		Play.Seconds(8);
		string[] states = Character.ActiveCharacters.Where(g => g.GetComponent<AIState>() != null).Select(g => g.GetComponent<AIState>().state.GetType().Name).ToArray();
		Assert.Contains("Chase", states);
		Assert.Contains("Run", states);
		Assert.DoesNotContain("StartingState", states);
		GameObject cpu = Cpu(Human.ActiveHumans.Concat(Lycan.ActiveLycans).ToList());
		// The agent is expected to run 1.15 times its character's MoveSpeed.
		Assert.Equal(Play.Of(cpu).MoveSpeed * 1.15f, cpu.GetComponent<NavMeshAgent>().speed, 3);
		cpu.transform.rotation = Quaternion.identity;
		Play.Of(cpu).move(new Vector3(-1, 0, 0));
		Assert.Equal(-1f, cpu.transform.forward.x, 3);
		GameObject human = Cpu(Human.ActiveHumans);
		Run run = new Run(human, human.GetComponent<AIState>().stateInfo);
		run.initialize();
		// Clearing the stored hiding place makes the first Update choose one, with a lycan 15
		// units away along +x.
		run.AIData[AIData.hidingPlace] = null;
		run.AIData[AIData.isHuman] = true;
		human.transform.position = new Vector3(200, 1, 50);
		human.transform.rotation = Quaternion.Euler(0, 90, 0);
		Lycan.ActiveLycans[0].transform.position = new Vector3(215, 1, 50);
		run.Update();
		Vector3 hidingPlace = human.GetComponent<NavMeshAgent>().destination;
		// A second Update must keep the destination chosen by the first.
		run.Update();
		Assert.Equal(hidingPlace, human.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void TreeRunsEveryHalfToOneSecond()
	{
		Play.Match();
		DescisionTreeNPC tree = Cpu(Human.ActiveHumans).GetComponent<DescisionTreeNPC>();
		// timeUntilNextRun is private, so it is read through reflection.
		FieldInfo wait = typeof(DescisionTreeNPC).GetField("timeUntilNextRun", BindingFlags.Instance | BindingFlags.NonPublic);
		tree.runDecisionTree();
		float first = (float)wait.GetValue(tree);
		Assert.InRange(first, 0.5f, 1.0f);
		Play.Seconds(0.25f);
		// The timer counts down by game time: after 0.25 seconds it holds first - 0.25.
		Assert.Equal(first - 0.25f, (float)wait.GetValue(tree), 3);
	}

	[Fact]
	public void TreeBranchesOnTurningPowerClockAndEnemies()
	{
		Play.Match();
		GameObject lycan = Cpu(Lycan.ActiveLycans), human = Cpu(Human.ActiveHumans);
		Node root = lycan.GetComponent<DescisionTreeNPC>().root;
		GameManager.CurrentCycle = GameManager.Cycle.LYCANSTRONG;
		GameManager.currentRoundTime = 20;
		State strong = root.evaluate(lycan);
		Assert.True(strong is Chase || strong is Search, strong.GetType().Name);
		Assert.IsType<Run>(human.GetComponent<DescisionTreeNPC>().root.evaluate(human));
		// With only 2 seconds left in the round, the lycan runs even though the lycans are strong.
		GameManager.currentRoundTime = 2;
		Assert.IsType<Run>(root.evaluate(lycan));
		GameManager.currentRoundTime = 20;
		Play.Of(lycan).TurningGameObject.SetActive(true);
		Assert.IsType<DoNothing>(root.evaluate(lycan));
		Play.Of(lycan).TurningGameObject.SetActive(false);
		Play.Seconds(0.1f);
		// The list is copied because turning humans may change ActiveHumans during the loop.
		foreach (GameObject h in Human.ActiveHumans.ToList())
		{
			Play.Of(h).Inputs.photonView.RPC("SetInputBoolean", PhotonTargets.All, "IsTurning", true);
		}
		Play.Seconds(0.1f);
		GameManager.CurrentCycle = GameManager.Cycle.LYCANSTRONG;
		GameManager.currentRoundTime = 20;
		// With every human turning, no enemy is left to chase.
		State idle = root.evaluate(lycan);
		Assert.True(idle is DoNothing || idle is Search, idle.GetType().Name);
	}
}
