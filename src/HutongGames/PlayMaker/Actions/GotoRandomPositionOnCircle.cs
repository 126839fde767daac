using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	
	[ActionCategory("_Paladin_Gameplay")]
	[Tooltip("Sets the Position of a Game Object to a random position on a circle. It finishes when all other actions on the same state are finished, so USE A SECOND ACTION! :D")]
	public class GotoRandomPositionOnCircle : FsmStateAction
	{	
		[RequiredField]
		public GameObject gameObject;
		
		public Vector3 centerPosition;
		public FsmFloat areaRadius;
		
		public FsmFloat minimumDistance;
		public FsmFloat objectSpeed;
		
		[UIHint(UIHint.Animation)]
		public FsmString walkAnimation;
		
		public PlayMode playMode;
		
		[HasFloatSlider(0,5)]
		public FsmFloat blendTime;
		
		private Vector3 previousPosition;
		private Vector3 nextPosition;
		private float walkTime;
		private float startTime;
		private AnimationState anim;
		
		public override void Reset()
		{
			gameObject = null;
			areaRadius = 0f;
			minimumDistance = 0f;
			objectSpeed = 0f;
			walkAnimation = null;
			playMode = PlayMode.StopAll;
			blendTime = 0f;
		}
		
		public override void OnEnter()
		{
			nextPosition = gameObject.transform.position;
			
			//make sure minimumDistance isn't larger than areaRadius
			minimumDistance.Value = Mathf.Min(minimumDistance.Value, areaRadius.Value);
			
			StartWalkPhase();
		}
		
		public override void OnUpdate()
		{
			
			// A leg ends once its walk time has elapsed, and the next leg starts from the point
			// just reached.
			if(Time.time - startTime > walkTime)
			{
				StartWalkPhase();
			}
			
			// t may slightly exceed 1 for one frame; Vector3.Lerp clamps it, so the object stops
			// exactly at the target.
			gameObject.transform.position = Vector3.Lerp(previousPosition, nextPosition, (Time.time - startTime)/walkTime);
			
			if(OtherActionsFinished())
			{
				Finish();
			}
		}
		
		public override void OnExit()
		{
			StopAnimation(walkAnimation);
		}
			
		void StartWalkPhase()
		{
			DoPlayAnimation(walkAnimation);
			
			previousPosition = nextPosition;
			nextPosition = RandomPositionOnCircle();
			// Leg time is distance over speed, e.g. 10 units at speed 5 takes 2 seconds; a speed
			// of 0 or two equal points makes the time infinite or NaN.
			walkTime = Vector3.Magnitude(previousPosition - nextPosition)/objectSpeed.Value;
			startTime = Time.time;
			
			//turn object towards target
			gameObject.transform.LookAt(nextPosition);
		}
		
		Vector3 RandomPositionOnCircle()
		{
			//get vector between nextPosition and centerPosition, with y = 0 (only x and z)
			Vector3 vectorBetweenCircles = new Vector3(centerPosition.x - nextPosition.x, 0, centerPosition.z - nextPosition.z);
			
			//get random end distance between nextPosition and its destination
			float movementDistance = Random.Range(minimumDistance.Value, areaRadius.Value);
			
			//determine at which degree of deviation its possible to reach the circle
			float maximumDegree;
			// The full turning range is used only when a circle of radius movementDistance around
			// the current point lies wholly inside the area, i.e. radius minus distance to center
			// is at least movementDistance.
			if(areaRadius.Value - vectorBetweenCircles.magnitude < movementDistance)
			{
				//if the circles intersect, at case A:
 				maximumDegree = GetMaximumDegree(vectorBetweenCircles, movementDistance);
			}
			else
			{
				//otherwise, it can deviate a full 180 degree in either direction.
				maximumDegree = 180;
			}
			
			//pick a random degree of deviation between 0 and maximumDegree to choose where the object will move
			float degreeChange = Random.Range(-maximumDegree, maximumDegree);
			
			//get degree difference between vectorBetweenCircles and along the negative x axis (Vector3.left)
			float degreeBetweenCirclesAndZeroDeg = Vector3.Angle(vectorBetweenCircles, Vector3.left);
			
			//give the angle a sign with cross products
			Vector3 cross = Vector3.Cross(vectorBetweenCircles, Vector3.left);
			if(cross.y < 0) degreeBetweenCirclesAndZeroDeg = -degreeBetweenCirclesAndZeroDeg;
			
			// Measures the heading from the direction toward the center, so a deviation of 0 walks
			// straight at the center and larger deviations swing away from it, to either side.
			float totalCombinedDegrees = 180 - Mathf.Abs(degreeBetweenCirclesAndZeroDeg) + degreeChange;
			if(degreeBetweenCirclesAndZeroDeg > 0) totalCombinedDegrees = -totalCombinedDegrees;
				
			// Direction lies in the x-z plane only, so the object's y never changes.
			Vector3 randomDirection = new Vector3(Mathf.Cos(totalCombinedDegrees * Mathf.Deg2Rad), 0,  Mathf.Sin(totalCombinedDegrees * Mathf.Deg2Rad));
			randomDirection *= movementDistance;
			
			return nextPosition + randomDirection;
		}
		
		/// <summary>
		/// Returns the angle, at the current point, between the direction to the center and a point
		/// where the area circle meets the circle of radius movementDistance around the current
		/// point.
		/// </summary>
		float GetMaximumDegree(Vector3 vectorBetweenCircles, float movementDistance)
		{
			float distanceBetweenCircles = vectorBetweenCircles.magnitude;
			
			//calculated distance from center towards point on the vector between the circles,
			//which divides the intersection into two halves
			float distanceFromCenter = (areaRadius.Value * areaRadius.Value 
				- movementDistance * movementDistance 
				+ distanceBetweenCircles * distanceBetweenCircles)/(2 * distanceBetweenCircles);
			
			//using distanceFromCenter, create vector which starts from the circle center and ends
			//at the point seeked for.
			Vector3 centerOfIntersection = new Vector3(centerPosition.x + vectorBetweenCircles.x * distanceFromCenter/distanceBetweenCircles, 
				0, 
				centerPosition.z + vectorBetweenCircles.z * distanceFromCenter/distanceBetweenCircles);
			
			//the perpendicular distance from the especially calculated vector, and the points on the circle that intercects
			//with the original vector.
			float perpendicularDistance = Mathf.Sqrt(areaRadius.Value * areaRadius.Value - distanceFromCenter * distanceFromCenter);
			
			//the point on the circle that exits the area (i.e. obtainers the maximum degree of deviation allowed to always stay in the area).
			//this calculated point is situation at 90 degree of deviation on the especially calculated vector.
			Vector3 circleIntersection = new Vector3(centerOfIntersection.x + (-vectorBetweenCircles.z) * (perpendicularDistance/distanceBetweenCircles),
				0, 
				centerOfIntersection.z + vectorBetweenCircles.x * (perpendicularDistance/distanceBetweenCircles));
			
			//get the distance from nextPosition to the intersection in the circle
			Vector3 intersectionVectorFromNextPosition = new Vector3(circleIntersection.x - nextPosition.x, 0, circleIntersection.z - nextPosition.z);
			
			return Vector3.Angle(intersectionVectorFromNextPosition, vectorBetweenCircles);
		}

		void DoPlayAnimation(FsmString animation)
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
		
		bool OtherActionsFinished()
		{
			// This method of finishing when all other actions are finished depends on that
			// all actions in a state get updated in the order they appear in the FSM.
			for (int j = 0; j < Fsm.ActiveState.Actions.Length; j++)
			{
				if (!Fsm.ActiveState.Actions[j].Finished && Fsm.ActiveState.Actions[j] != this)
				{
					return false;
				}
			}
			
			return true;
		}
		
	}
}
