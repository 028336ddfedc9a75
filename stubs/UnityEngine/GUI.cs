// Stand-in for the Unity engine's screen: immediate-mode GUI and GUILayout (each pass recorded for the host), GUIText and GUITexture.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter }
	public enum TextClipping { Overflow, Clip }

	public class Font : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public RectOffset margin = new RectOffset(), padding = new RectOffset();
		public TextClipping clipping;
		public bool stretchWidth = true;
		public float fixedWidth;
	}

	public class GUIContent
	{
		public string text = "";
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class GUILayoutOption
	{
		internal float width;
	}

	/// <summary>One thing drawn in an OnGUI pass.</summary>
	public class GUIItem
	{
		public string Kind, Text, Texture;
		public Rect Rect;
		public override string ToString()
		{
			return Kind + " " + Rect + (string.IsNullOrEmpty(Text) ? "" : " '" + Text + "'") + (Texture == null ? "" : " [" + Texture + "]");
		}
	}

	public static class GUI
	{
		/// <summary>What the last OnGUI pass drew.</summary>
		public static readonly List<GUIItem> Drawn = new List<GUIItem>();
		/// <summary>The label of a button the host clicked, taken by the first button drawn with it.</summary>
		public static string Clicked;
		/// <summary>Text the host typed, by field kind (TextField, PasswordField), taken by the next field of that kind.</summary>
		public static readonly Dictionary<string, string> Typed = new Dictionary<string, string>();
		internal static readonly Stack<Rect> areas = new Stack<Rect>();
		internal static float cursorY;

		internal static void Clear()
		{
			Drawn.Clear();
			areas.Clear();
			cursorY = 0;
		}

		internal static GUIItem Record(string kind, Rect rect, string text, GUIStyle style, Texture texture = null)
		{
			Texture tex = texture ?? (style != null ? style.normal.background : null);
			GUIItem item = new GUIItem { Kind = kind, Rect = rect, Text = text, Texture = tex != null ? tex.name : null };
			Drawn.Add(item);
			return item;
		}

		internal static bool Press(string text)
		{
			if (Clicked == null || Clicked != text)
			{
				return false;
			}
			Clicked = null;
			return true;
		}

		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }
		public static void Label(Rect position, Texture image) { Record("Label", position, null, null, image); }
		public static void Box(Rect position, GUIContent content) { Record("Box", position, content.text, null); }
		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text, null);
			return Press(text);
		}
	}

	public static class GUILayout
	{
		static Rect Next(GUILayoutOption[] options)
		{
			Rect area = GUI.areas.Count > 0 ? GUI.areas.Peek() : new Rect(0, 0, Screen.width, Screen.height);
			float w = options.Select(o => o.width).FirstOrDefault(x => x > 0);
			// Every layout item here is a 25-pixel row stacked below the last, as wide as its area
			// unless a width option is given; Unity sizes rows from their content and style.
			Rect r = new Rect(area.x, area.y + GUI.cursorY, w > 0 ? w : area.width, 25);
			GUI.cursorY += 25;
			return r;
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
		/// <summary>
		/// MaxWidth here fixes the width just like Width, whereas Unity only caps it.
		/// </summary>
		public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption { width = width }; }
		public static void BeginArea(Rect area)
		{
			GUI.areas.Push(area);
			GUI.cursorY = 0;
		}
		/// <summary>
		/// The style is ignored here; Unity draws its background behind the area.
		/// </summary>
		public static void BeginArea(Rect area, GUIStyle style) { BeginArea(area); }
		public static void EndArea()
		{
			if (GUI.areas.Count > 0)
			{
				GUI.areas.Pop();
			}
			GUI.cursorY = 0;
		}
		/// <summary>
		/// These groups do nothing here, so items in a horizontal group still stack in rows; Unity
		/// lays them out side by side.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", Next(options), text, null); }
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.Record("Button", Next(options), text, null);
			return GUI.Press(text);
		}
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Record("Button", Next(options), text, style);
			return GUI.Press(text);
		}

		static string Field(string kind, string text, int maxLength, GUILayoutOption[] options, char mask)
		{
			string typed;
			if (GUI.Typed.TryGetValue(kind, out typed))
			{
				text = typed;
				GUI.Typed.Remove(kind);
			}
			if (text.Length > maxLength)
			{
				text = text.Substring(0, maxLength);
			}
			GUI.Record(kind, Next(options), mask == '\0' ? text : new string(mask, text.Length), null);
			return text;
		}
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return Field("TextField", text, maxLength, options, '\0'); }
		public static string PasswordField(string password, char maskChar, int maxLength, params GUILayoutOption[] options) { return Field("PasswordField", password, maxLength, options, maskChar); }
	}

	public class GUIElement : Behaviour
	{
		/// <summary>The element's rect on screen, from its viewport position and pixel inset (y counts from the bottom).</summary>
		public Rect ScreenRect
		{
			get
			{
				Vector3 p = transform.position;
				Rect inset = this is GUITexture ? ((GUITexture)this).pixelInset : new Rect(0, 0, 0, 0);
				// Size here comes only from the pixel inset, so transform scale is ignored and a
				// GUIText never hits; Unity's GUITexture also scales by the transform times the
				// screen size.
				return new Rect(p.x * Screen.width + inset.x, p.y * Screen.height + inset.y, inset.width, inset.height);
			}
		}
		/// <summary>Only an element that is on screen can be hit.</summary>
		public bool HitTest(Vector3 screenPosition) { return enabled && gameObject.activeInHierarchy && ScreenRect.Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public int fontSize;
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
	}
}
