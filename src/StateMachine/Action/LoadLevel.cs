/*
 * When its state is entered, this loads the level named by level through Application.LoadLevel and
 * then calls Finish. A null or empty name instead sets disabled, logs a message and returns
 * without loading or finishing.
 */
using UnityEngine;
using System;

namespace StateMachine.Action
{
	[Serializable]
	[Info(category = "Application",
	description = "Loads the level by its name.",
	url = "https://docs.unity3d.com/Documentation/ScriptReference/Application.LoadLevel.html")]
	public class LoadLevel : StateAction
	{
		[FieldInfo(tooltip = "The name of the level to load.")]
		public StringParameter level;
		
		
		public override void OnEnter()
		{
			if (string.IsNullOrEmpty(level.Value))
			{
				disabled = true;
				Debug.Log("Could not execute " + GetType() + ", because the level name is empty. Action disabled!");
				
				return;
			}
			
			Application.LoadLevel(level.Value);
			
			Finish();
		}
	}
}
