/*
 * Checks how kills and deaths become statistics. AnalyticsRecord keeps a player's kill/death
 * ratio, kill streaks and life lengths; AnalyticsManager keeps one record per name; ScoreBoard
 * copies them through SetFromAnalytics and sorts them; the Tab key shows that board in a match.
 * InGameUI.SecondsToString formats time as mm:ss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScoreTests
{
	[Fact]
	public void TabShowsScoreboardSortedFromAnalytics()
	{
		Play.Match();
		AnalyticsManager analytics = GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>();
		// CPU 3 gets 2 kills and no deaths, CPU 5 gets 1 kill and 1 death, and Sam gets 1 death,
		// giving the order CPU 3, CPU 5, Sam.
		analytics.OnKill("CPU 3");
		analytics.OnKill("CPU 3");
		analytics.OnKill("CPU 5");
		analytics.OnDeath("CPU 5");
		analytics.OnDeath("Sam");
		Play.Run("0.1 hold Tab 1\n0.2 end");
		List<string> cells = GUI.Drawn.Select(i => i.Text).Where(t => t != null).ToList();
		Assert.Contains("Highest Kill Streak", cells);
		int third = cells.IndexOf("CPU 3"), fifth = cells.IndexOf("CPU 5"), sam = cells.IndexOf("Sam");
		Assert.True(third < fifth && fifth < sam);
		// The cell after a name is its ratio: 2 kills with no deaths shows as 2.00.
		Assert.Equal("2.00", cells[third + 1]);
		Input.Release(KeyCode.Tab);
		Play.Seconds(0.1f);
		Assert.DoesNotContain("Highest Kill Streak", GUI.Drawn.Select(i => i.Text));
	}

	[Fact]
	public void RecordCountsRatioStreaksAndLongestLife()
	{
		AnalyticsRecord record = new AnalyticsRecord();
		record.OnKill();
		record.OnKill();
		record.OnKill();
		Assert.Equal(3f, record.KDR);
		record.OnDeath();
		record.OnKill();
		// With no deaths the ratio equals the kill count (3). After one death and four kills it is
		// 4 / 1 = 4.
		Assert.Equal(4f, record.KDR);
		Assert.Equal(3, record.HighestKillStreak);
		Assert.Equal(1, record.CurrentKillStreak);
		// The private LifeStarts list is rewritten to start 100 s and 30 s ago, and the expected
		// longest life is the 70 s between them.
		List<DateTime> starts = (List<DateTime>)typeof(AnalyticsRecord).GetField("LifeStarts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(record);
		starts[0] = DateTime.Now.AddSeconds(-100);
		starts[1] = DateTime.Now.AddSeconds(-30);
		Assert.Equal(70, (int)Math.Round(record.LongestLife.TotalSeconds));
		Assert.Contains("LongestLife: 70;", record.ToString());
		record.OnReset();
		Assert.Equal(0f, record.KDR);
	}

	[Fact]
	public void ScoreboardOrdersByRatioThenKillsThenDeathsThenStreak()
	{
		AnalyticsManager analytics = new GameObject("Scores").AddComponent<AnalyticsManager>();
		foreach (string name in new[] { "a", "b", "c", "d", "e", "x" })
		{
			analytics.OnRoundStart(name);
		}
		analytics.OnKill("a");
		analytics.OnKill("a");
		analytics.OnDeath("a");
		analytics.OnKill("b");
		analytics.OnKill("b");
		analytics.OnKill("b");
		analytics.OnKill("b");
		analytics.OnDeath("b");
		analytics.OnDeath("b");
		analytics.OnKill("c");
		analytics.OnKill("c");
		analytics.OnDeath("c");
		analytics.OnKill("c");
		analytics.OnKill("c");
		analytics.OnDeath("c");
		analytics.OnKill("d");
		analytics.OnDeath("d");
		// Ratios: a 2, b 4/2 = 2, c 4/2 = 2, x 2 (no deaths), d 1, e 0. b and c tie on ratio,
		// kills and deaths, so b's streak of 4 beats c's 2. x trails c on kills and leads a by
		// having fewer deaths.
		analytics.OnKill("x");
		analytics.OnKill("x");
		ScoreBoard board = new ScoreBoard();
		board.SetFromAnalytics(analytics);
		Assert.Equal(new[] { "b", "c", "x", "a", "d", "e" }, board.SortedScores().Select(r => r.Name));
	}

	[Fact]
	public void SecondsAreShownAsMinutesAndSeconds()
	{
		// 125.9 s is 2 minutes and 5 s; the fraction is dropped.
		Assert.Equal("02:05", InGameUI.SecondsToString(125.9f));
		Assert.Equal("00:00", InGameUI.SecondsToString(0f));
	}
}
