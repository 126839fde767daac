// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of game scripts (coroutines, Invoke).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield; later steps are driven by Engine.Step.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineNamed(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.FindMessage(GetType(), methodName, value, true);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this);
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = method.Invoke(this, args) as IEnumerator;
			return StartCoroutineNamed(routine, methodName);
		}

		internal Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (destroyed || ReferenceEquals(m_GameObject, null) || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			Engine.coroutines.Add(c);
			Engine.Advance(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutinesOf(this);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			// There is no check on repeatRate here, so the entry is queued with any rate, even
			// zero. Unity throws when the repeat rate is zero or too small.
			Engine.invokes.Add(new Engine.InvokeEntry(this, methodName, Time.time + time, repeatRate));
		}
	}
}
