// Stand-in for the Unity engine (UnityEngine): Renderer, holds materials and its enabled flag; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		// Serialized state (Resources JSON fills these).
		public bool enabled = true;
		public Material sharedMaterial;

		[System.NonSerialized]
		private Material _instance;

		// This renderer's own copy of the shared material, made on first use, as in Unity.
		public Material material
		{
			get
			{
				if (_instance == null || _instance != sharedMaterial)
				{
					_instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					_instance.name = (sharedMaterial != null ? sharedMaterial.name : "Default-Material") + " (Instance)";
					sharedMaterial = _instance;
				}
				return _instance;
			}
			set
			{
				sharedMaterial = value;
				_instance = value;
			}
		}

		// Nothing is drawn, so an enabled renderer on an active object counts as seen.
		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}
}
