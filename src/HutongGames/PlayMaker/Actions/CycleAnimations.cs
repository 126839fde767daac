using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	
	/// <summary>
	/// Cycles through the animations array in order, starting the next one each time duration
	/// seconds have passed, and finishes only once every other action in the state has finished.
	/// </summary>
	[ActionCategory(ActionCategory.Animation)]
	[Tooltip("Play one of the two animations. It finishes when all other actions on the same state are finished, so USE A SECOND ACTION! :D")]
	public class CycleAnimations : FsmStateAction
	{
		[RequiredField]
		public GameObject gameObject;
		public FsmFloat duration;
		
		[UIHint(UIHint.Animation)]
		public FsmString[] animations;
		
		public PlayMode playMode;
		
		[HasFloatSlider(0,5)]
		public FsmFloat blendTime;
		
		private float startTime;
		private AnimationState anim;
		private int animationIndex;
		
		public override void Reset()
		{
			gameObject = null;
			duration = 0f;
			animations = null;
			playMode = PlayMode.StopAll;
			blendTime = 0f;
		}
		
		// Note: can't make it work on exit because the active state would already have switched
		public override void OnUpdate()
		{
			// startTime is zero at first entry, so the first animation starts on the first update;
			// with duration 0 a new animation starts every frame.
			if(Time.time - startTime > duration.Value)
			{
				DoPlayAnimation(animations[animationIndex]);
				// Wraps back to the first entry after the last one, e.g. with three animations the
				// index runs 0, 1, 2, 0.
				if(animationIndex >= animations.Length-1)
				{
					animationIndex =0;
				}
				else
				{
					animationIndex++;
				}
				startTime = Time.time;
			}
			
			
			// This method of finishing when all other actions are finished depends on that
			// all actions in a state get updated in the order they appear in the FSM.
			bool finished = true;
			for (int j = 0; j < Fsm.ActiveState.Actions.Length; j++)
			{
				if (!Fsm.ActiveState.Actions[j].Finished && Fsm.ActiveState.Actions[j] != this)
				{
					finished = false;
					break;
				}
			}
			if (finished) 
				Finish();
		}
		
		public override void OnExit()
		{
			// animationIndex has already advanced past the animation that was last started, so the one
			// before it in the cycle is the one playing.
			StopAnimation(animations[(animationIndex + animations.Length - 1) % animations.Length]);
		}
			
		
		private void DoPlayAnimation(FsmString animation)
		{
			if (gameObject == null || string.IsNullOrEmpty(animation.Value))
			{
				Finish();
				return;
			}
			
			if (string.IsNullOrEmpty(animation.Value))
			{
				LogWarning("Missing animName!");
				Finish();
				return;
			}
			
			if (gameObject.animation == null)
			{
				LogWarning("Missing animation component!");
				Finish();
				return;
			}
	
			anim = gameObject.animation[animation.Value];
			
			if (anim == null)
			{
				LogWarning("Missing animation: " + animation.Value);
				Finish();
				return;
			}
			
			float fadeBlendTime = blendTime.Value;
			
			// A blend time of exactly zero switches instantly; any other value cross-fades over
			// that many seconds.
			if (fadeBlendTime == 0)
			{
				gameObject.animation.Play(animation.Value, playMode);
			}
			else
			{
				gameObject.animation.CrossFade(animation.Value, fadeBlendTime, playMode);
			}

		}
		
		void StopAnimation(FsmString animation)
		{
			if (gameObject != null && gameObject.animation != null)
			{
				gameObject.animation.Stop(animation.Value);
			}
		}
	}
}
