// Stand-in for the Unity engine (UnityEngine): Texture, the base of images (size only).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}
}
