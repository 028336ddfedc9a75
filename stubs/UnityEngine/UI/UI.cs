// Stand-in for the Unity engine's uGUI: Canvas, Text, InputField, Button, Slider and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray())
			{
				a();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class InputField : Behaviour
	{
		public string value = "";
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// Setting value fires no change event here, unlike Unity's Slider, which invokes
		/// onValueChanged.
		/// </summary>
		public float minValue, maxValue = 1f;
		public bool wholeNumbers;
		float current;
		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				current = wholeNumbers ? (float)System.Math.Round(v) : v;
			}
		}
	}
}
