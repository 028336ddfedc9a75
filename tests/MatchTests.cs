using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	[Fact]
	public void SetupSpawnsPlayerAndCpusInTwoEvenTeamsOnSpawnCircles()
	{
		Play.Match();
		Assert.Equal(new[] { "Sam" }.Concat(Enumerable.Range(1, 11).Select(i => "CPU " + i)), Character.ActiveCharacters.Select(g => Play.Of(g).PlayerName));
		Assert.Equal(6, Human.ActiveHumans.Count);
		Assert.Equal(6, Lycan.ActiveLycans.Count);
		foreach (var team in new[] { Human.ActiveHumans, Lycan.ActiveLycans })
		{
			Vector3 center = team.Aggregate(Vector3.zero, (sum, g) => sum + g.transform.position) / team.Count;
			Vector3 first = team[0].transform.position - center;
			float[] angles = team.Select(g => Vector3.Angle(first, g.transform.position - center)).OrderBy(a => a).ToArray();
			Assert.Equal(new[] { 0f, 60f, 60f, 120f, 120f, 180f }, angles.Select(a => (float)System.Math.Round(a)));
			Assert.All(team, g => Assert.Equal(2f, (g.transform.position - center).magnitude, 1));
		}
		AnalyticsManager analytics = GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>();
		Assert.Equal(12, analytics.NameToRecord.Count);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
