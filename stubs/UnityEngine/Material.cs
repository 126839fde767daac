// Stand-in for the Unity engine (UnityEngine): Material, a colour and a main texture.
namespace UnityEngine
{
	public class Material : Object
	{
		// Serialized state (Resources JSON fills these): the "_Color" and "_MainTex" properties.
		public Color color = Color.white;
		public Texture mainTexture;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public Texture GetTexture(string propertyName)
		{
			return propertyName == "_MainTex" ? mainTexture : null;
		}
	}
}
