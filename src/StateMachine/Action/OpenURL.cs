/*
 * When its state is entered, this opens url with Application.OpenURL and calls Finish. A null or
 * empty url instead sets disabled, logs and returns without opening or finishing.
 */
using UnityEngine;
using System;

namespace StateMachine.Action
{
	[Serializable]
	[Info(category = "Application",
		description = "Opens the url in a browser.",
		url = "https://docs.unity3d.com/Documentation/ScriptReference/Application.OpenURL.html")]
	public class OpenURL : StateAction
	{
		[FieldInfo(tooltip = "Url to open.")]
		public StringParameter url;
		
		
		public override void OnEnter()
		{
			if (string.IsNullOrEmpty(url.Value))
			{
				disabled = true;
				Debug.Log("Could not execute " + GetType() + ", because the url is empty. Action disabled!");
				
				return;
			}
			
			Application.OpenURL(url.Value);
			
			Finish();
		}
	}
}
