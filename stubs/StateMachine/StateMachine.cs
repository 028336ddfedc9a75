// Stand-in for the state-machine framework that src/StateMachine/Action plugs into: actions, their parameters and attributes, and a minimal state that runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StateMachine
{
	[AttributeUsage(AttributeTargets.Class)]
	public class InfoAttribute : Attribute
	{
		public string category, description, url;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class FieldInfoAttribute : Attribute
	{
		public string tooltip;
	}

	[Serializable]
	public class StringParameter
	{
		public string Value;
	}

	[Serializable]
	public class IntParameter
	{
		public int Value;
		public static implicit operator int(IntParameter p) { return p.Value; }
	}

	/// <summary>One step of a state: entered once, then updated every frame until it finishes.</summary>
	[Serializable]
	public abstract class StateAction
	{
		public bool disabled;
		public bool IsFinished { get; private set; }
		public GameObject owner;
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public void Finish() { IsFinished = true; }
	}

	public abstract class AnimatorAction : StateAction
	{
		protected Animator animator;
		/// <summary>Takes the owner's animator; with none the action is disabled.</summary>
		public override void OnEnter()
		{
			animator = owner != null ? owner.GetComponent<Animator>() : null;
			if (animator == null)
			{
				disabled = true;
			}
		}
	}

	/// <summary>A minimal state: enters its actions when it starts, then updates the unfinished, enabled ones each frame.</summary>
	public class ActionState : UnityEngine.MonoBehaviour
	{
		public List<StateAction> actions = new List<StateAction>();
		void Start()
		{
			foreach (StateAction a in actions)
			{
				a.owner = gameObject;
				a.OnEnter();
			}
		}
		void Update()
		{
			foreach (StateAction a in actions)
			{
				if (!a.IsFinished && !a.disabled)
				{
					a.OnUpdate();
				}
			}
		}
	}
}
