// Stand-in for the Unity engine (UnityEngine): WWW, a download; file:// addresses are read, every other one fails as offline.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		private string m_Url;
		private byte[] m_Bytes;
		private string m_Error;
		private Texture2D m_Texture;

		public WWW(string url)
		{
			m_Url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (File.Exists(path))
				{
					m_Bytes = File.ReadAllBytes(path);
				}
				else
				{
					m_Error = "Couldn't open file " + path;
				}
			}
			else
			{
				m_Error = "Could not resolve host: no network connection";
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public bool isDone
		{
			get { return true; }
		}

		public string error
		{
			get { return m_Error; }
		}

		// Images are not decoded here: a read file gives a blank texture named after it.
		public Texture2D texture
		{
			get
			{
				if (m_Bytes == null)
				{
					return null;
				}
				if (m_Texture == null)
				{
					m_Texture = (Texture2D)Resources.CreatePlaceholder(typeof(Texture2D), Path.GetFileNameWithoutExtension(m_Url));
				}
				return m_Texture;
			}
		}

		public void Dispose()
		{
			m_Bytes = null;
		}
	}
}
