// Stand-in for the Unity engine (UnityEngine): AsyncOperation, a level load or unload that finishes on a later frame.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		internal AsyncOperation()
		{
		}

		internal void Finish()
		{
			m_IsDone = true;
		}
	}
}
