/*
 * Checks a whole match through Play.Match. MatchTests covers spawning, RoundTests the day cycle,
 * round end and menu, PlayerTests the local player's controls and turning, and SlopeTests sliding
 * on steep ground. Team layout is checked by geometry: the nearest object whose name ends in Spawn
 * is taken as a team's circle centre, and members are measured against it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	[Fact]
	public void SetupSpawnsPlayerAndCpusInTwoEvenTeamsOnSpawnCircles()
	{
		Assert.Contains("RoomSizeText '16'", Play.Match(16));
		// The local player comes first, followed by the CPUs numbered 1 to 15 in order.
		Assert.Equal(new[] { "Sam" }.Concat(Enumerable.Range(1, 15).Select(i => "CPU " + i)), Character.ActiveCharacters.Select(g => Play.Of(g).PlayerName));
		Assert.Equal(8, Human.ActiveHumans.Count);
		Assert.Equal(8, Lycan.ActiveLycans.Count);
		foreach (var team in new[] { Human.ActiveHumans, Lycan.ActiveLycans })
		{
			Vector3 center = Engine.Objects.Where(g => g.name.EndsWith("Spawn")).Select(g => g.transform.position).OrderBy(p => (p - team[0].transform.position).sqrMagnitude).First();
			Vector3 first = team[0].transform.position - center;
			float[] angles = team.Select(g => Vector3.Angle(first, g.transform.position - center)).OrderBy(a => a).ToArray();
			// Eight members spaced 45 degrees apart on a circle lie at 0, 45, 90, 135 and 180
			// degrees from the first one, with every angle except 0 and 180 occurring twice.
			Assert.Equal(new[] { 0f, 45f, 45f, 90f, 90f, 135f, 135f, 180f }, angles.Select(a => (float)System.Math.Round(a)));
			// Every member stands 2 units from its circle's centre.
			Assert.All(team, g => Assert.Equal(2f, (g.transform.position - center).magnitude, 1));
		}
		AnalyticsManager analytics = GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>();
		// One analytics record is expected per character, 16 in all.
		Assert.Equal(16, analytics.NameToRecord.Count);
		Assert.Equal(0, Engine.ErrorCount);
	}
}

public class RoundTests
{
	[Fact]
	public void CycleFlipsEveryThirtySecondsWithBellAndTimer()
	{
		Play.Match();
		GameManager.Cycle first = GameManager.CurrentCycle;
		int bells = AudioSource.played.Count(p => p.Contains("GothicChurchBell"));
		Play.Seconds(1);
		// After one second the timer is expected to read 00:2x, counting down from 30.
		Assert.Contains("'00:2", Play.Screen());
		Play.Seconds(29);
		Assert.NotEqual(first, GameManager.CurrentCycle);
		// The 30-second flip rings the bell exactly once.
		Assert.Equal(bells + 1, AudioSource.played.Count(p => p.Contains("GothicChurchBell")));
		Assert.Equal(6f, Play.Of(Play.Player).BaseMoveSpeed);
	}

	[Fact]
	public void WinShowsCountdownThenResetsIntoNewRound()
	{
		Play.Match();
		foreach (GameObject lycan in Lycan.ActiveLycans.ToList())
		{
			// Turning every lycan leaves only humans, which ends the round as a human win.
			Play.Of(lycan).Inputs.photonView.RPC("SetInputBoolean", PhotonTargets.All, "IsTurning", true);
		}
		Play.Seconds(3.5f);
		// All 12 characters are human after the turns complete.
		Assert.Equal(12, Human.ActiveHumans.Count);
		Assert.True(GameManager.Resolve > 600f && GameManager.Bloodlust < 600f);
		Assert.StartsWith("Humans Won. Match Starts in ", GameObject.Find("RoundCounter").guiText.text);
		// About nine seconds after the turns, the countdown is gone and a new round has split the
		// 12 characters back into 6 and 6.
		Play.Seconds(5.5f);
		Assert.Null(GameObject.Find("RoundCounter"));
		Assert.Equal(6, Human.ActiveHumans.Count);
		Assert.Equal(6, Lycan.ActiveLycans.Count);
		Assert.True(GameObject.Find("GameManager").GetComponent<GameManager>().roundStarted);
	}

	[Fact]
	public void EscapeOpensMenuResumeClosesItExitQuits()
	{
		Play.Match();
		Play.Run("0.1 key Escape\n0.2 end");
		Assert.NotNull(GameObject.Find("Menu"));
		Play.Run("0.1 click Resume\n0.2 end");
		Assert.Null(GameObject.Find("Menu"));
		Assert.False(Engine.QuitRequested);
		Play.Run("0.1 key Escape\n0.2 click Exit\n0.3 end");
		Assert.True(Engine.QuitRequested);
	}
}

public class PlayerTests
{
	[Fact]
	public void LockedCursorMovesJumpsTurnsAndPitchIsClamped()
	{
		Play.Match();
		Character sam = Play.Of(Play.Player);
		Vector3 start = sam.transform.position;
		// Without a click the cursor is unlocked and movement input is ignored.
		Play.Run("0.1 axis Vertical 1\n1.1 end");
		Assert.Equal(start, sam.transform.position);
		Play.Run("0.1 click 10 10\n0.2 axis Vertical 1 1\n1.3 end");
		Assert.True(Screen.lockCursor);
		// About one second of forward input moves the player 5 to 7 units, in line with a base
		// speed of 6.
		Assert.InRange((sam.transform.position - start).magnitude, 5f, 7f);
		float ground = sam.transform.position.y;
		Play.Run("0.1 axis Jump 1 0.1\n0.4 end");
		Assert.True(sam.transform.position.y > ground + 0.5f);
		Play.Seconds(2);
		// Two seconds after the jump, the player is back at the height it started from.
		Assert.Equal(ground, sam.transform.position.y, 1);
		float yaw = sam.transform.eulerAngles.y;
		Play.Run("0.1 axis Look X 1 0.1\n0.1 axis Look Y 100 0.1\n0.3 end");
		Assert.NotEqual(yaw, sam.transform.eulerAngles.y);
		// A large upward look is clamped: 275 in Unity's 0 to 360 Euler range is a pitch of -85
		// degrees.
		Assert.Equal(275f, sam.cameraTransform.localEulerAngles.x, 1);
		Play.Run("0.1 key Escape\n0.2 end");
		Assert.False(Screen.lockCursor);
	}

	[Fact]
	public void TurningFreezesThreeSecondsThenGivesOtherFormAndAbilities()
	{
		Play.Match();
		Character sam = Play.Of(Play.Player);
		bool wasHuman = sam.Inputs.IsHuman;
		Assert.Same(wasHuman ? sam.HumanGameObject.GetComponent<Human>().humanAbilities : sam.LycanGameObject.GetComponent<Lycan>().lycanAbilities, sam.abilities);
		Play.Run("0.1 click 10 10\n0.2 key T\n0.4 end");
		Assert.True(sam.TurningGameObject.activeSelf);
		Assert.Equal(0f, sam.MoveSpeed);
		// While turning, the character cannot move and has no abilities.
		Assert.Null(sam.abilities);
		// The turning particles' red channel is expected to be 0.25 when turning from human and 0
		// otherwise.
		Assert.Equal(wasHuman ? 0.25f : 0f, sam.TurningGameObject.GetComponentInChildren<ParticleSystem>().startColor.r);
		Play.Seconds(3.1f);
		Assert.False(sam.TurningGameObject.activeSelf);
		Assert.Equal(wasHuman, sam.Inputs.IsLycan);
		Assert.Equal(wasHuman, Lycan.ActiveLycans.Contains(sam.gameObject));
		Assert.IsType(wasHuman ? typeof(Bite) : typeof(ThrowPotion), sam.abilities[0]);
		// The abilities array is the other form's own array, not a copy.
		Assert.Same(wasHuman ? sam.LycanGameObject.GetComponent<Lycan>().lycanAbilities : sam.HumanGameObject.GetComponent<Human>().humanAbilities, sam.abilities);
		Assert.Contains(AudioSource.played, p => p.Contains(wasHuman ? "HumanToLycanTransformation" : "HumanTransformation"));
	}
}

public class SlopeTests
{
	[Fact]
	public void SteepSlopeSlidesTheCharacterDown()
	{
		Play.Match();
		Character sam = Play.Of(Play.Player);
		// This spot is expected to lie on a slope steep enough to slide on, so within half a
		// second the player moves more than a unit toward -x.
		sam.transform.position = new Vector3(112, 4.5f, 50);
		Play.Seconds(0.5f);
		Assert.True(sam.transform.position.x < 111f, sam.transform.position.ToString());
	}
}
