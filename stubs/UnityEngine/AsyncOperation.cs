// Stand-in for the Unity engine (UnityEngine): AsyncOperation, a level load or unload that finishes on a later frame.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_Progress; }
		}

		internal AsyncOperation()
		{
		}

		internal void Finish()
		{
			m_IsDone = true;
			m_Progress = 1f;
		}
	}
}
