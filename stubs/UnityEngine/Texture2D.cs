// Stand-in for the Unity engine (UnityEngine): Texture2D, an image kept as an array of colours.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		[System.NonSerialized]
		private Color[] _pixels;

		// Only the full-size level is kept.
		public int mipmapCount
		{
			get { return 1; }
		}

		public Color[] GetPixels(int miplevel)
		{
			EnsurePixels();
			return (Color[])_pixels.Clone();
		}

		public void SetPixels(Color[] colors, int miplevel)
		{
			EnsurePixels();
			int n = colors.Length < _pixels.Length ? colors.Length : _pixels.Length;
			System.Array.Copy(colors, _pixels, n);
		}

		// Would upload the pixels to the graphics card; there is none.
		public void Apply(bool updateMipmaps)
		{
		}

		private void EnsurePixels()
		{
			int n = width * height;
			if (_pixels == null || _pixels.Length != n)
			{
				_pixels = new Color[n];
			}
		}
	}
}
