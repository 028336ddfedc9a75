// Stand-in for the Unity player: runs the game from its lobby, feeding timed input from a script and printing screen, world and sound.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Runs the game from its lobby on the engine stand-in, feeding timed input from a script and printing what a player would see and hear.</summary>
public class Program
{
	readonly List<string[]> lines = new List<string[]>();
	readonly List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>>();
	readonly TextWriter output;
	int soundsShown;
	/// <summary>Paces the frames at wall-clock time, as the engine would, so wall-clock figures (Longest Life) come out right.</summary>
	public bool RealTime;

	public Program(string script, TextWriter output)
	{
		this.output = output;
		foreach (string raw in script.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			float t;
			if (words.Length < 2 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out t))
			{
				output.WriteLine("skipped line: " + line);
			}
			else
			{
				lines.Add(words);
			}
		}
		lines = lines.OrderBy(w => float.Parse(w[0], CultureInfo.InvariantCulture)).ToList();
	}

	public static int Main(string[] args)
	{
		int seed = 1;
		bool alternative = false;
		bool realTime = false;
		string file = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seed" && i + 1 < args.Length)
			{
				seed = int.Parse(args[++i]);
			}
			else if (args[i] == "--lobby" && i + 1 < args.Length)
			{
				alternative = args[++i] == "alt";
			}
			else if (args[i] == "--realtime")
			{
				realTime = true;
			}
			else
			{
				file = args[i];
			}
		}
		string script = file == null ? Console.In.ReadToEnd() : File.ReadAllText(file);
		Program host = new Program(script, Console.Out);
		host.RealTime = realTime;
		Scenes.Boot(seed, alternative);
		host.Run();
		return 0;
	}

	/// <summary>Plays frames until the script's last line (or "end"), or until the game quits.</summary>
	public void Run()
	{
		int next = 0;
		bool stop = false;
		float startTime = Time.time;
		Stopwatch clock = Stopwatch.StartNew();
		while (!Engine.QuitRequested && (next < lines.Count || later.Count > 0))
		{
			foreach (KeyValuePair<float, Action> due in later.Where(l => l.Key <= Time.time + 1e-4f).ToList())
			{
				later.Remove(due);
				due.Value();
			}
			List<Action> afterFrame = new List<Action>();
			while (next < lines.Count && float.Parse(lines[next][0], CultureInfo.InvariantCulture) <= Time.time + 1e-4f)
			{
				string[] w = lines[next++];
				if (w[1] == "end")
				{
					stop = true;
					continue;
				}
				try
				{
					Apply(w[1], w.Skip(2).ToArray(), afterFrame);
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
				{
					output.WriteLine("skipped line: " + string.Join(" ", w) + " (" + e.Message + ")");
				}
			}
			Engine.Step();
			foreach (Action a in afterFrame)
			{
				a();
			}
			if (RealTime)
			{
				Thread.Sleep(Math.Max(0, (int)((Time.time - startTime) * 1000 - clock.ElapsedMilliseconds)));
			}
			if (stop)
			{
				return;
			}
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static T Named<T>(string name) where T : Component { return Engine.Live<T>().FirstOrDefault(c => c.name == name && OnScreen(c)); }
	/// <summary>A uGUI element shows only while the canvas above it is enabled.</summary>
	static bool OnScreen(Component c)
	{
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			Canvas canvas = t.GetComponent<Canvas>();
			if (canvas != null && !canvas.enabled)
			{
				return false;
			}
		}
		return !(c is Behaviour) || ((Behaviour)c).enabled;
	}

	void Apply(string verb, string[] a, List<Action> afterFrame)
	{
		string rest = string.Join(" ", a);
		switch (verb)
		{
			case "type":
				InputField field = Named<InputField>(a[0]);
				string text = string.Join(" ", a.Skip(1));
				if (field != null)
				{
					field.value = text;
				}
				else if (a[0] == "TextField" || a[0] == "PasswordField")
				{
					GUI.Typed[a[0]] = text;
				}
				else
				{
					output.WriteLine("no input field " + a[0]);
				}
				break;
			case "press":
				Button button = Named<Button>(a[0]);
				if (button != null)
				{
					button.onClick.Invoke();
				}
				else
				{
					output.WriteLine("no button " + a[0]);
				}
				break;
			case "button":
				GUI.Clicked = rest;
				afterFrame.Add(() =>
				{
					if (GUI.Clicked != null)
					{
						output.WriteLine("no button '" + rest + "' on screen");
					}
					GUI.Clicked = null;
				});
				break;
			case "slider":
				Slider slider = Named<Slider>(a[0]);
				if (slider != null)
				{
					slider.value = Number(a[1]);
				}
				else
				{
					output.WriteLine("no slider " + a[0]);
				}
				break;
			case "mouse":
				Input.mousePosition = new Vector3(Number(a[0]), Number(a[1]), 0);
				break;
			case "click":
				Click(a);
				break;
			case "key":
				Input.Press(Input.Parse(a[0]));
				later.Add(new KeyValuePair<float, Action>(Time.time + Engine.FrameStep / 2, () => Input.Release(Input.Parse(a[0]))));
				break;
			case "hold":
				Input.Press(Input.Parse(a[0]));
				later.Add(new KeyValuePair<float, Action>(Time.time + Number(a[1]), () => Input.Release(Input.Parse(a[0]))));
				break;
			case "axis":
				int n = Array.FindIndex(a, w => char.IsDigit(w[w.Length - 1]));
				string axis = string.Join(" ", a.Take(n));
				Input.SetAxis(axis, Number(a[n]));
				if (a.Length > n + 1)
				{
					later.Add(new KeyValuePair<float, Action>(Time.time + Number(a[n + 1]), () => Input.SetAxis(axis, 0)));
				}
				break;
			case "room":
				PhotonCloud.AddRoom(a[0], a.Skip(1).ToArray());
				break;
			case "join":
				PhotonCloud.Join(rest);
				break;
			case "leave":
				PhotonCloud.Leave(rest);
				break;
			case "event":
				PhotonCloud.RaiseEventFrom(string.Join(" ", a.Take(a.Length - 1)), byte.Parse(a[a.Length - 1]), null);
				break;
			case "screen":
				afterFrame.Add(Screen);
				break;
			case "world":
				afterFrame.Add(World);
				break;
			case "sky":
				afterFrame.Add(Sky);
				break;
			case "sounds":
				afterFrame.Add(Sounds);
				break;
			default:
				output.WriteLine("unknown command: " + verb + " " + rest);
				break;
		}
	}

	/// <summary>A click at a screen point, or on the GUITexture button that shows the given text.</summary>
	void Click(string[] a)
	{
		float x;
		if (a.Length == 2 && float.TryParse(a[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
		{
			Input.mousePosition = new Vector3(x, Number(a[1]), 0);
		}
		else
		{
			string label = string.Join(" ", a);
			GUITexture target = Engine.Live<GUITexture>().FirstOrDefault(g => g.name == label || g.GetComponentsInChildren<GUIText>().Any(t => t.text == label));
			if (target == null)
			{
				output.WriteLine("no button " + label + " on screen");
				return;
			}
			Rect r = target.ScreenRect;
			Input.mousePosition = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
		}
		Input.Press(KeyCode.Mouse0);
		later.Add(new KeyValuePair<float, Action>(Time.time + Engine.FrameStep / 2, () => Input.Release(KeyCode.Mouse0)));
		Camera cam = Camera.main;
		RaycastHit hit;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
		{
			hit.collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Screen()
	{
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "screen at {0:F2}s (scene {1}):", Time.time, Application.loadedLevelName));
		foreach (GUIItem item in GUI.Drawn)
		{
			output.WriteLine("  GUI " + item);
		}
		foreach (GUIText t in Engine.Live<GUIText>().Where(t => t.enabled && t.text != ""))
		{
			output.WriteLine("  GUIText " + (t.transform.parent != null ? t.transform.parent.name + "/" : "") + t.name + " '" + t.text + "'");
		}
		foreach (GUITexture t in Engine.Live<GUITexture>().Where(t => t.enabled))
		{
			output.WriteLine("  GUITexture " + t.name + " " + t.ScreenRect);
		}
		foreach (Behaviour b in Engine.Live<Behaviour>().Where(OnScreen))
		{
			if (b is InputField)
			{
				output.WriteLine("  uGUI InputField " + b.name + " '" + ((InputField)b).value + "'");
			}
			else if (b is Button)
			{
				output.WriteLine("  uGUI Button " + b.name);
			}
			else if (b is Slider)
			{
				output.WriteLine("  uGUI Slider " + b.name + " " + ((Slider)b).value);
			}
			else if (b is Text)
			{
				output.WriteLine("  uGUI Text " + b.name + " '" + ((Text)b).text + "'");
			}
		}
	}

	void World()
	{
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "world at {0:F2}s: cycle {1}, round time {2:F1}, humans {3}, lycans {4}, turning {5}, round started {6}",
			Time.time, GameManager.CurrentCycle, GameManager.currentRoundTime, Human.ActiveHumans.Count, Lycan.ActiveLycans.Count, Turning.ActiveTurning.Count,
			GameObject.Find("GameManager") != null && GameObject.Find("GameManager").GetComponent<GameManager>().roundStarted));
		foreach (GameObject g in Character.ActiveCharacters.Where(g => g != null))
		{
			Character c = g.GetComponent<Character>();
			AIState ai = g.GetComponent<AIState>();
			string form = c.Inputs.IsTurning ? "Turning" : c.Inputs.IsHuman ? "Human" : c.Inputs.IsLycan ? "Lycan" : "-";
			Renderer model = g.GetComponentInChildren<Renderer>();
			string shader = model == null || model.material.shader == null ? "-" : model.material.shader.name;
			string colour = c.TurningGameObject.activeInHierarchy ? " colour " + c.TurningGameObject.GetComponentInChildren<ParticleSystem>().startColor : "";
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0,-8} {1,-7} {2} speed {3:F2} {4}, shader {5}{6}", c.PlayerName, form, g.transform.position, c.MoveSpeed,
				ai == null ? "player" : "AI " + (ai.state == null ? "-" : ai.state.GetType().Name), shader, colour));
		}
		List<BearTrap> traps = Engine.Live<BearTrap>().ToList();
		output.WriteLine("  traps " + traps.Count + string.Concat(traps.Select(t => " " + t.transform.position)));
	}

	/// <summary>The skybox the sky scripts set, the sun's light, the turn of "rot", and the moon or sun that Cycles shows.</summary>
	void Sky()
	{
		Material sky = RenderSettings.skybox;
		GameObject rot = GameObject.Find("rot");
		if (sky == null || rot == null)
		{
			output.WriteLine("sky: none in this scene");
			return;
		}
		GameObject shown = GameObject.Find("SkyMoon(Clone)") ?? GameObject.Find("SkySun(Clone)");
		Func<string, string> texture = property => sky.GetTexture(property) == null ? "-" : sky.GetTexture(property).name;
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "sky at {0:F2}s: skybox {1}, _FrontTex {2}, _FrontTex2 {3}, _Blend {4:F2}, sun light {5:F2}, rot {6}, in the sky {7} at {8}",
			Time.time, sky.name, texture("_FrontTex"), texture("_FrontTex2"), sky.GetFloat("_Blend"), rot.transform.Find("Sun").GetComponent<Light>().intensity,
			rot.transform.eulerAngles, shown == null ? "-" : shown.name, shown == null ? "-" : shown.transform.position.ToString()));
	}

	void Sounds()
	{
		output.WriteLine("sounds since last time:");
		foreach (string s in AudioSource.played.Skip(soundsShown))
		{
			output.WriteLine("  " + s);
		}
		soundsShown = AudioSource.played.Count;
	}
}
