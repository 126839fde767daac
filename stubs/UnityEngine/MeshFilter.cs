// Stand-in for the Unity engine (UnityEngine): MeshFilter, holds the mesh of an object.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		// Serialized state (Resources JSON fills this).
		public Mesh sharedMesh;

		[System.NonSerialized]
		private Mesh _instance;

		// This filter's own copy of the shared mesh, made on first use, as in Unity.
		public Mesh mesh
		{
			get
			{
				if (_instance == null || _instance != sharedMesh)
				{
					_instance = sharedMesh != null ? new Mesh(sharedMesh) : new Mesh();
					sharedMesh = _instance;
				}
				return _instance;
			}
			set
			{
				sharedMesh = value;
				_instance = value;
			}
		}
	}
}
