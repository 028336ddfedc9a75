/*
 * Checks what a match draws and plays by reading GUI.Drawn items by texture and the
 * AudioSource.played log. Matches are started with chosen sizes and seeds, then values in
 * GameManager are changed directly or through RPCs before frames are stepped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShowTests
{
	/// <summary>
	/// Returns the first item drawn with that texture, or null when it was not drawn this frame.
	/// </summary>
	static GUIItem Drawn(string texture) { return GUI.Drawn.FirstOrDefault(i => i.Texture == texture); }

	[Fact]
	public void HudShowsTeamBarsTimerCycleIconAndPlayerAbilities()
	{
		Play.Match(4);
		Play.Seconds(0.1f);
		Assert.Equal(-50f, Drawn("grayBar").Rect.width);
		Assert.Null(Drawn("redBar"));
		Play.Match();
		Play.Seconds(0.1f);
		Assert.Equal(150f, Drawn("humanTeamBar").Rect.width);
		foreach (GameObject lycan in Lycan.ActiveLycans.Where(g => g.GetComponent<AIControlled>() != null).Take(4).ToList())
		{
			// Four AI lycans are switched to turning through an RPC to every client before the red
			// bar is checked.
			Play.Of(lycan).Inputs.photonView.RPC("SetInputBoolean", PhotonTargets.All, "IsTurning", true);
		}
		Play.Seconds(0.1f);
		Assert.Equal(-50f, GUI.Drawn.First(i => i.Texture == "redBar").Rect.width);
		GameManager.CurrentCycle = GameManager.Cycle.LYCANSTRONG;
		GameManager.currentRoundTime = 20;
		Play.Seconds(0.02f);
		Assert.Equal(91f, Drawn("nightCycleIcon").Rect.width, 0);
		GameManager.currentRoundTime = 5;
		Play.Seconds(0.02f);
		float early = Drawn("nightCycleIcon").Rect.width;
		GameManager.currentRoundTime = 1;
		Play.Seconds(0.02f);
		// During LYCANSTRONG, the night icon narrows as the round time falls from 5 to 1.
		Assert.True(Drawn("nightCycleIcon").Rect.width < early);
		Character sam = Play.Of(Play.Player);
		// The HUD texture folder depends on whether the player is currently human.
		string ui = sam.Inputs.IsHuman ? "InGamePlayerUI_Human/" : "InGamePlayerUI_Lycan/";
		Assert.NotNull(Drawn(ui + "mainAbilityIcon"));
		Assert.Equal(314f, Drawn(ui + "sprintAbilityBar").Rect.width, 0);
		sam.abilities[1].Use();
		Play.Seconds(0.02f);
		Assert.NotNull(Drawn(ui + "cooldown"));
	}

	[Fact]
	public void SoundsLoopRepeatAndPlayWhereThingsHappen()
	{
		Play.Match();
		Play.Seconds(2.5f);
		Assert.Contains(AudioSource.played, p => p.Contains("TownBackground") && p.EndsWith("looped"));
		Assert.Contains(AudioSource.played, p => p.Contains("ScaryHarbor") && p.EndsWith("looped"));
		// 2.5 s of play must hold at least three heartbeats.
		Assert.True(AudioSource.played.Count(p => p.Contains("Heartbeat")) >= 3);
		Vector3 at = Play.Player.transform.position;
		Play.Run("0.1 click 10 10\n0.2 axis Jump 1 0.1\n0.4 end");
		// The grunt is matched by the first five characters of the player's position text.
		Assert.Contains(AudioSource.played, p => p.Contains("JumpGrunt at " + new Vector3(at.x, at.y, at.z).ToString().Substring(0, 5)));
	}

	[Fact]
	public void SkyStepsTexturesAndFollowsTheCycle()
	{
		// Seed 3 opens the match in HUMANSTRONG: the day shows from the first frame.
		Play.Match(12, 3);
		Assert.Equal(GameManager.Cycle.HUMANSTRONG, GameManager.CurrentCycle);
		Material sky = RenderSettings.skybox;
		Play.Seconds(3.1f);
		Assert.Equal("dynamic_sky/front/11", sky.GetTexture("_FrontTex").name);
		Assert.True(sky.GetFloat("_Blend") > 0f);
		Light sun = GameObject.Find("Sun").GetComponent<Light>();
		Cycles cycles = GameObject.Find("Cycles").GetComponent<Cycles>();
		Assert.Equal(1f, sun.intensity, 2);
		Assert.Same(cycles.dayTime, RenderSettings.skybox);
		Assert.NotNull(GameObject.Find("SkySun(Clone)"));
		// Passing false to switchCycle turns the match to night: the sun dims, the night skybox is
		// used and the moon replaces the sun.
		GameObject.Find("GameManager").GetPhotonView().RPC("switchCycle", PhotonTargets.All, false);
		Play.Seconds(3.1f);
		Assert.Equal(0f, sun.intensity, 2);
		Assert.Same(cycles.nightTime, RenderSettings.skybox);
		Assert.Null(GameObject.Find("SkySun(Clone)"));
		GameObject moon = GameObject.Find("SkyMoon(Clone)");
		float y = moon.transform.position.y;
		Play.Seconds(1);
		// The moon sinks about 1 unit per second, checked to one decimal place.
		Assert.Equal(y - 1f, moon.transform.position.y, 1);
	}
}
