/*
 * PlayMaker action that runs when its state is entered. It limits a named animation on the target
 * GameObject to the transform found at a child path, optionally with all of that transform's
 * descendants, and then finishes at once. A missing target, a missing Animation component or an
 * unknown animation name makes it finish without change.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{	
	[ActionCategory(ActionCategory.Animation)]
	[Tooltip("Play an animation on a subset of the hierarchy. E.g., A waving animation on the upper body.")]
	public class AddMixingTransform : FsmStateAction
	{
		[RequiredField]
        [CheckForComponent(typeof(Animation))]
        [Tooltip("The GameObject playing the animation.")]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[Tooltip("The name of the animation to mix. NOTE: The animation should already be added to the Animation Component on the GameObject.")]
		public FsmString animationName;
		
		[RequiredField]
		[Tooltip("The mixing transform. E.g., root/upper_body/left_shoulder")]
		public FsmString transform;
		
		[Tooltip("If recursive is true all children of the mix transform will also be animated.")]
		public FsmBool recursive;
		
		public override void Reset()
		{
			gameObject = null;
			// Defaults after Reset: blank name and path, with recursive on.
			animationName = string.Empty;
			transform = string.Empty;
            recursive = true;
		}
		
		public override void OnEnter()
		{
			DoAddMixingTransform();
			Finish();
		}
		
		void DoAddMixingTransform()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null || go.animation == null)
			{
				return;
			}
			
			var animationState = go.animation[animationName.Value];
			
			if (animationState == null)
			{
				return;
			}
			
			// The path is relative to the target and slash-separated, like root/upper_body;
			// Transform.Find returns null when no child matches.
			var mixTransform = go.transform.Find(transform.Value);
			
			animationState.AddMixingTransform(mixTransform, recursive.Value);
		}
	}
}
