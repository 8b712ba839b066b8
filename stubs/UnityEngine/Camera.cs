// Stand-in for Unity (UnityEngine): Camera with its real projection between world, viewport and screen; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The pixel rect is always the viewport rect scaled by the screen's size, even when
	/// targetTexture is set, where Unity measures it against the texture.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (var c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (var c in Object.FindObjectsOfType<Camera>())
					if (c.enabled)
						list.Add(c);
				return list.ToArray();
			}
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { var r = pixelRect; return r.height == 0f ? 1f : r.width / r.height; } }

		// Half the view's height and width at distance d in front of the camera.
		float HalfHeight(float d) { return orthographic ? orthographicSize : d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var h = HalfHeight(local.z);
			if (h == 0f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + local.x / (h * aspect) * 0.5f, 0.5f + local.y / h * 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var h = HalfHeight(position.z);
			var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Ray ViewportPointToRay(Vector3 position)
		{
			var near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			var far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
		/// <summary>
		/// Draws nothing, where Unity renders the view at once.
		/// </summary>
		public void Render() { }
	}
}
