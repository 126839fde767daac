// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of game scripts (coroutines, Invoke).
using System.Collections;
using System.Collections.Generic;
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

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutineNamed(routine, null);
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

		public void StopCoroutine(string methodName)
		{
			List<Coroutine> list = Engine.coroutines;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (ReferenceEquals(list[i].owner, this) && list[i].methodName == methodName)
				{
					Engine.StopCoroutineAt(i);
				}
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			List<Coroutine> list = Engine.coroutines;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (ReferenceEquals(list[i].owner, this) && list[i].routine == routine)
				{
					Engine.StopCoroutineAt(i);
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			List<Coroutine> list = Engine.coroutines;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i] == routine)
				{
					Engine.StopCoroutineAt(i);
				}
			}
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutinesOf(this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.InvokeEntry(this, methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.InvokeEntry(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			Engine.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return Engine.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
