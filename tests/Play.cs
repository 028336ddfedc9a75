using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the host does: boot the lobby, run input scripts, step frames.</summary>
static class Play
{
	public static StringWriter Log;

	public static void Boot(bool alternativeLobby = false, int seed = 1)
	{
		Log = new StringWriter();
		Engine.Out = Log;
		Scenes.Boot(seed, alternativeLobby);
	}

	/// <summary>Runs a host input script whose times count from now; returns what the host printed.</summary>
	public static string Run(string script)
	{
		float now = Time.time;
		string shifted = string.Join("\n", script.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Select(l =>
		{
			int space = l.IndexOf(' ');
			return (now + float.Parse(l.Substring(0, space), CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture) + l.Substring(space);
		}));
		StringWriter output = new StringWriter();
		new Program(shifted, output).Run();
		return output.ToString();
	}

	public static void Seconds(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += Engine.FrameStep)
		{
			Engine.Step();
		}
	}

	/// <summary>From the lobby into a started match of the given size, with the random generator seeded; returns what the host printed, with the lobby's screen.</summary>
	public static string Match(int size = 12, int seed = 1)
	{
		Boot(false, seed);
		string output = Run("0.1 slider RoomSize " + size / 2 + "\n0.2 type PlayerName Sam\n0.2 type RoomName Den\n0.2 screen\n0.3 press CreateGame\n0.5 click Start\n1.8 end");
		Assert.Equal("Game", Application.loadedLevelName);
		return output;
	}

	public static GameObject Player { get { return Character.ActiveCharacters.First(g => g.GetComponent<PlayerControlled>() != null); } }
	public static Character Of(GameObject g) { return g.GetComponent<Character>(); }

	/// <summary>Stops a CPU's brain and legs so a test can place it.</summary>
	public static Character Still(GameObject g)
	{
		g.GetComponent<DescisionTreeNPC>().enabled = false;
		g.GetComponent<AIState>().enabled = false;
		g.GetComponent<NavMeshAgent>().enabled = false;
		return Of(g);
	}

	public static string Screen() { return string.Join("\n", GUI.Drawn.Select(i => i.ToString())); }
}
