/*
 * Plays the Animator state given by hash, after base.OnEnter and only if disabled is still false.
 * Without everyFrame it finishes at once; otherwise OnUpdate replays the same hash each update.
 */
using System;

namespace StateMachine.Action.UnityAnimator
{
	[Serializable]
	[Info(category = "Animator",
		  description = "",
		  url = "")]
	public class Play : AnimatorAction
	{
		[FieldInfo(tooltip = "The state hash")]
		public IntParameter hash;
		[FieldInfo(tooltip = "Execute the action every frame.")]
		public bool everyFrame;
		
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			if (disabled)
				return;

			animator.Play(hash);
			
			if (!everyFrame)
				Finish();
		}
		
		public override void OnUpdate()
		{
			animator.Play(hash);
		}
	}
}
