// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		/// <summary>Destroyed at the end of the frame in which the delay runs out.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!IsNull(obj))
			{
				Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, isAsset, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			Engine.components.Add(c);
		}

		public GameObject gameObject { get { return this; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !selfActive)
				{
					return false;
				}
				Transform p = transform.parentT;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (value == selfActive)
			{
				return;
			}
			bool was = activeInHierarchy;
			selfActive = value;
			if (was != activeInHierarchy)
			{
				Engine.Activate(this, !was);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null)
				{
					AddComponent(r.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Behaviour b = c as Behaviour;
			if (b != null && activeInHierarchy && Engine.loading == 0)
			{
				Engine.Wake(b);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return comps.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !g.activeInHierarchy)
			{
				return;
			}
			found.AddRange(g.GetComponents<T>());
			foreach (Transform t in g.transform.children)
			{
				Collect(t.gameObject, includeInactive, found);
			}
		}

		/// <summary>Calls the method on every script of this object, enabled or not, as Unity does.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			// The object's own active state is not checked, so an inactive object still receives
			// the call, while Unity sends no messages to inactive objects.
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
			{
				received |= Engine.Call(b, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so a message that nobody receives logs no error
			// here, whereas Unity logs one when RequireReceiver finds no receiver.
			for (Transform t = transform; t != null; t = t.parentT)
			{
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static GameObject Find(string name)
		{
			// The name must match exactly, and a '/' is not read as a path here, while Unity walks
			// the hierarchy for such a name.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Any tag is accepted here and an unknown one just gives an empty array, while Unity
			// throws a UnityException for a tag that is not defined.
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}
		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }

		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled)
				{
					return;
				}
				isEnabled = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null && awoken && gameObject.activeInHierarchy && !destroyed)
				{
					Engine.Call(m, value ? "OnEnable" : "OnDisable", null, false);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, false).Invoke(this, null)); }
		public void StopAllCoroutines()
		{
			Engine.coroutines.ForEach(c =>
			{
				if (c.owner == this)
				{
					c.done = true;
				}
			});
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				// Only world position and rotation are restored; localScale stays as it was, while
				// Unity also adjusts it to keep the world scale.
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null)
				{
					parentT.children.Remove(this);
				}
				parentT = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public Vector3 position
		{
			// The parent's scale is left out of the world position here, unlike Unity, which
			// applies it: under a parent scaled by 2, a local offset of 1 gives a world offset of
			// 1 here, not 2.
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}
}
