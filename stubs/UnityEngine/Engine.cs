// Stand-in for the Unity engine's player loop, scenes, coroutines, Time, Input, Screen, Application, Debug and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the engine does between the scripts: the host registers scenes and assets and calls Step once a frame.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object[]> folders = new Dictionary<string, Object[]>();
		static readonly List<Tuple<int, string, Action>> scenes = new List<Tuple<int, string, Action>>();
		static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> methods = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();
		internal static int loading, frame;
		static Tuple<int, string, Action> sceneToLoad;
		static int loadFrame;
		static AsyncOperation sceneLoadOperation;

		public static TextWriter Out = Console.Out;
		public static float FrameStep = 1f / 60f;
		public static bool QuitRequested { get; private set; }
		public static int ErrorCount { get; private set; }
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Runs at the start of each frame (the network stand-in pumps its callbacks here).</summary>
		public static Action BeforeFrame, AfterUpdate;

		public static void RegisterScene(int index, string name, Action build) { scenes.Add(Tuple.Create(index, name, build)); }
		/// <summary>An asset object outside every scene, loadable by Resources.Load under this path.</summary>
		public static GameObject Prefab(string path)
		{
			GameObject g = Asset(path);
			assets[path] = g;
			return g;
		}
		public static GameObject Asset(string name)
		{
			GameObject g = new GameObject(name);
			g.isAsset = true;
			return g;
		}
		public static void RegisterFolder(string folder, Object[] items) { folders[folder] = items; }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g.activeInHierarchy); } }
		public static IEnumerable<T> Live<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy); }

		public static void Reset(int seed)
		{
			objects.Clear();
			components.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			assets.Clear();
			folders.Clear();
			scenes.Clear();
			OpenedUrls.Clear();
			loading = frame = 0;
			sceneToLoad = null;
			sceneLoadOperation = null;
			QuitRequested = false;
			ErrorCount = 0;
			BeforeFrame = AfterUpdate = null;
			Time.time = Time.deltaTime = Time.levelStart = 0f;
			Input.Clear();
			GUI.Clear();
			AudioSource.played.Clear();
			Screen.lockCursor = false;
			RenderSettings.skybox = null;
			Application.loadedLevel = -1;
			Random.seed = seed;
		}

		public static void Step()
		{
			frame++;
			Time.deltaTime = FrameStep;
			Time.time += FrameStep;
			if (BeforeFrame != null)
			{
				BeforeFrame();
			}
			List<MonoBehaviour> live = components.OfType<MonoBehaviour>().Where(Alive).ToList();
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && Alive(b))
				{
					b.started = true;
					Call(b, "Start", null, false);
				}
			}
			Physics.Step(FrameStep);
			foreach (MonoBehaviour b in live)
			{
				if (b.started && Alive(b))
				{
					Call(b, "Update", null, false);
				}
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done)
				{
					continue;
				}
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
				}
				else if (c.Ready())
				{
					Advance(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (NavMeshAgent a in Live<NavMeshAgent>().ToList())
			{
				if (a.enabled)
				{
					a.Tick();
				}
			}
			if (AfterUpdate != null)
			{
				AfterUpdate();
			}
			foreach (MonoBehaviour b in live)
			{
				if (b.started && Alive(b))
				{
					Call(b, "LateUpdate", null, false);
				}
			}
			GUI.Clear();
			// OnGUI runs once a frame here, while Unity calls it at least twice a frame, for
			// layout and repaint, plus once for each input event.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(Alive).ToList())
			{
				if (b.started && Alive(b))
				{
					Call(b, "OnGUI", null, false);
				}
			}
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in pendingDestroy.Where(d => d.Value <= Time.time + 1e-4f).ToList())
			{
				pendingDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			if (sceneToLoad != null && frame >= loadFrame)
			{
				Tuple<int, string, Action> s = sceneToLoad;
				sceneToLoad = null;
				foreach (GameObject g in objects.Where(g => g.transform.parentT == null && !g.keep && !g.isAsset && !g.destroyed).ToList())
				{
					DestroyNow(g);
				}
				Application.loadedLevel = s.Item1;
				Application.loadedLevelName = s.Item2;
				Time.levelStart = Time.time;
				int first = objects.Count;
				loading++;
				s.Item3();
				loading--;
				foreach (GameObject g in objects.Skip(first).ToList())
				{
					if (g.activeInHierarchy)
					{
						foreach (Behaviour b in g.comps.OfType<Behaviour>().ToList())
						{
							Wake(b);
						}
					}
				}
				if (sceneLoadOperation != null)
				{
					sceneLoadOperation.progress = 1f;
					sceneLoadOperation.isDone = true;
					sceneLoadOperation = null;
				}
			}
			Input.EndFrame();
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Swaps the scene at the end of this frame, or of the next one when loading in the background.</summary>
		internal static AsyncOperation LoadScene(int index, string name, bool background = false)
		{
			Tuple<int, string, Action> s = scenes.FirstOrDefault(x => name == null ? x.Item1 == index : x.Item2 == name);
			if (s == null)
			{
				Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			sceneToLoad = s;
			loadFrame = frame + (background ? 1 : 0);
			return sceneLoadOperation = new AsyncOperation { progress = 0.9f };
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToList())
			{
				Call(b, "OnApplicationQuit", null, false);
			}
			QuitRequested = true;
		}

		// ---- messages ----
		internal static MethodInfo Method(Type type, string name, bool withArgument)
		{
			Tuple<Type, string, bool> key = Tuple.Create(type, name, withArgument);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToArray();
				found = all.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? all.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			return methods[key] = found;
		}

		internal static bool Call(MonoBehaviour b, string name, object argument, bool withArgument)
		{
			MethodInfo m = Method(b.GetType(), name, withArgument);
			if (m == null)
			{
				return false;
			}
			Invoke(b, m, m.GetParameters().Length == 0 ? null : new object[] { argument });
			return true;
		}

		/// <summary>Runs a script method; an exception is logged and the frame goes on, as in Unity.</summary>
		public static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(b, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
				{
					b.StartCoroutine(routine);
				}
				return result;
			}
			catch (TargetInvocationException e)
			{
				LogException(b.GetType().Name + "." + m.Name, e.InnerException);
			}
			return null;
		}

		internal static void LogException(string where, Exception e)
		{
			ErrorCount++;
			string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault() ?? "";
			Debug.LogError(e.GetType().Name + " in " + where + ": " + e.Message + " " + at.Trim());
		}

		// ---- lifecycle ----
		internal static void Wake(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (!b.awoken)
			{
				b.awoken = true;
				if (m != null)
				{
					Call(m, "Awake", null, false);
				}
			}
			if (m != null && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				Call(m, "OnEnable", null, false);
			}
		}

		static IEnumerable<GameObject> Tree(GameObject g, bool onlySelfActive)
		{
			yield return g;
			foreach (Transform t in g.transform.children.ToList())
			{
				if (!onlySelfActive || t.gameObject.selfActive)
				{
					foreach (GameObject d in Tree(t.gameObject, onlySelfActive))
					{
						yield return d;
					}
				}
			}
		}

		internal static void Activate(GameObject g, bool on)
		{
			if (loading > 0)
			{
				return;
			}
			foreach (GameObject d in Tree(g, true).ToList())
			{
				foreach (Behaviour b in d.comps.OfType<Behaviour>().ToList())
				{
					if (on)
					{
						Wake(b);
					}
					else if (b.awoken && b.enabled && b is MonoBehaviour)
					{
						Call((MonoBehaviour)b, "OnDisable", null, false);
					}
				}
			}
			if (!on)
			{
				StopCoroutines(g);
			}
		}

		static void StopCoroutines(GameObject g)
		{
			HashSet<GameObject> tree = new HashSet<GameObject>(Tree(g, false));
			foreach (Coroutine c in coroutines)
			{
				if (tree.Contains(c.owner.gameObject))
				{
					c.done = true;
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy)
				{
					g.selfActive = false;
					Activate(g, false);
				}
				List<GameObject> tree = Tree(g, false).ToList();
				foreach (GameObject d in tree)
				{
					foreach (MonoBehaviour b in d.comps.OfType<MonoBehaviour>().ToList())
					{
						if (b.awoken)
						{
							Call(b, "OnDestroy", null, false);
						}
					}
				}
				StopCoroutines(g);
				foreach (GameObject d in tree)
				{
					d.destroyed = true;
					d.comps.ForEach(c => c.destroyed = true);
				}
				if (g.transform.parentT != null)
				{
					g.transform.parentT.children.Remove(g.transform);
				}
				return;
			}
			Component comp = (Component)o;
			// Destroying a Transform is silently ignored here; Unity also refuses it but logs an
			// error.
			if (comp is Transform)
			{
				return;
			}
			MonoBehaviour mb = comp as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy)
				{
					Call(mb, "OnDisable", null, false);
				}
				Call(mb, "OnDestroy", null, false);
			}
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == comp)
				{
					c.done = true;
				}
			}
			comp.destroyed = true;
			comp.gameObject.comps.Remove(comp);
		}

		// ---- instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			loading++;
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			loading--;
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			if (loading == 0 && copy.activeInHierarchy)
			{
				Activate(copy, true);
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			g.selfActive = source.selfActive;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				g.transform.parentT = parent;
				parent.children.Add(g.transform);
			}
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.comps.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, g.transform, map);
			}
			return g;
		}

		/// <summary>Copies what Unity serializes: every field of an engine component, the public and [SerializeField] fields of a script.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if (t.Assembly != typeof(Engine).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
					{
						continue;
					}
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			Behaviour b = from as Behaviour;
			if (b != null)
			{
				((Behaviour)to).enabled = b.enabled;
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null && map.TryGetValue(o, out mapped))
			{
				return mapped;
			}
			Array array = value as Array;
			if (array == null)
			{
				// Values other than mapped objects and arrays, such as lists and [Serializable]
				// class instances, are returned as they are, so the clone shares them with the
				// original, while Unity's Instantiate gives the clone its own copies.
				return value;
			}
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++)
			{
				copy.SetValue(Remap(copy.GetValue(i), map), i);
			}
			return copy;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.routine = routine;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.frame = frame;
			try
			{
				if (c.routine.MoveNext())
				{
					WaitForSeconds w = c.routine.Current as WaitForSeconds;
					c.wait = w != null ? (object)(Time.time + w.seconds) : c.routine.Current;
					return;
				}
			}
			catch (Exception e)
			{
				LogException(c.owner.GetType().Name + " coroutine", e);
			}
			c.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal bool done;
		internal int frame;
		internal bool Ready()
		{
			if (wait is float)
			{
				return Time.time >= (float)wait - 1e-4f;
			}
			AsyncOperation op = wait as AsyncOperation;
			if (op != null)
			{
				return op.isDone;
			}
			// Any other yielded value, including a Coroutine, resumes on the next frame here,
			// while Unity waits for a yielded coroutine to finish.
			return frame < Engine.frame;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Time
	{
		internal static float levelStart;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl, Mouse0, Mouse1, Mouse2
	}

	/// <summary>Input state; the host presses, holds and releases keys and sets axes.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		/// <summary>
		/// Names are matched against the enum members, ignoring case and spaces, so a Unity key
		/// name with no matching member, such as "up", throws here.
		/// </summary>
		public static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static float GetAxis(string name)
		{
			float v;
			// An axis that was never set reads as 0 here, while Unity throws an ArgumentException
			// for an axis that is not set up.
			return axes.TryGetValue(name, out v) ? v : 0f;
		}

		public static void Press(KeyCode key)
		{
			down.Add(key);
			held.Add(key);
		}
		public static void Release(KeyCode key) { held.Remove(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void EndFrame() { down.Clear(); }
		internal static void Clear()
		{
			held.Clear();
			down.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed values that only change when code assigns them; Unity reports the real
		/// screen or window size.
		/// </summary>
		public static int width = 1280, height = 720;
		public static bool lockCursor;
	}

	public static class Application
	{
		public static bool runInBackground;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>The scene is swapped at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.LoadScene(index, null); }
		public static void LoadLevel(string name) { Engine.LoadScene(0, name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadScene(index, null, true); }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.Quit();
		}
		public static void OpenURL(string url)
		{
			// The URL is only recorded and logged here; nothing is opened, unlike Unity.
			Engine.OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			Engine.Out.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0,7:F2}] {1}{2}", Time.time, kind, message));
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}

	public static class Resources
	{
		/// <summary>What the host registered under the path; missing art is a blank placeholder named after its path.</summary>
		public static T Load<T>(string path) where T : Object
		{
			Object found;
			if (Engine.assets.TryGetValue(path, out found) && found is T)
			{
				return (T)found;
			}
			if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
			{
				return null;
			}
			// For a path with nothing registered, this stub creates and caches a blank asset of
			// the requested type, while Unity returns null.
			T blank = (T)Activator.CreateInstance(typeof(T) == typeof(Texture) ? typeof(Texture2D) : typeof(T), true);
			blank.name = path;
			Engine.assets[path] = blank;
			return blank;
		}
		public static T[] LoadAll<T>(string folder) where T : Object
		{
			Object[] found;
			return Engine.folders.TryGetValue(folder, out found) ? found.OfType<T>().ToArray() : new T[0];
		}
	}
}
