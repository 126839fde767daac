// Stand-in for the Unity engine (UnityEngine): Camera, a view with plain projection math; nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Serialized state (Resources JSON fills these).
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		// Normalized viewport rectangle on the screen.
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				for (int i = 0; i < cameras.Length; i++)
				{
					if (cameras[i].CompareTag("MainCamera"))
					{
						return cameras[i];
					}
				}
				return null;
			}
		}

		// Unity 4's older name of main.
		public static Camera mainCamera
		{
			get { return main; }
		}

		// Enabled cameras of active objects.
		public static Camera[] allCameras
		{
			get
			{
				Camera[] found = (Camera[])FindObjectsOfType(typeof(Camera));
				int count = 0;
				for (int i = 0; i < found.Length; i++)
				{
					if (found[i].enabled)
					{
						found[count] = found[i];
						count++;
					}
				}
				Camera[] result = new Camera[count];
				System.Array.Copy(found, result, count);
				return result;
			}
		}

		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }

		public float aspect
		{
			get
			{
				float h = pixelHeight;
				return h > 0f ? pixelWidth / h : 1f;
			}
		}

		// Screen pixels (x, y) and the distance in front of the camera (z).
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}

		// 0..1 across the view (x, y) and the distance in front of the camera (z).
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float nx;
			float ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				float f = 1f / (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				float z = local.z != 0f ? local.z : 1E-06f;
				nx = local.x * f / (aspect * z);
				ny = local.y * f / z;
			}
			return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, local.z);
		}
	}
}
