// Stand-in for the Unity engine (UnityEngine): Mesh, vertex positions and their bounds.
namespace UnityEngine
{
	public class Mesh : Object
	{
		[SerializeField]
		private Vector3[] m_Vertices = new Vector3[0];
		[System.NonSerialized]
		private Bounds _bounds;

		public Mesh()
		{
		}

		public Mesh(Mesh source)
		{
			name = source.name;
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			_bounds = source._bounds;
		}

		// A copy each time, as in Unity.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				_bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++)
			{
				b.Encapsulate(m_Vertices[i]);
			}
			_bounds = b;
		}
	}
}
