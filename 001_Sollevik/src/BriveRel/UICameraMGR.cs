/*
 * Caches the UI camera's view size in world units. Call update again after a resize or a camera
 * change, since the getters return the cached values.
 */
using UnityEngine;

namespace BriveRel
{
	/// <summary>
	/// The UI camera and the size of its view in world units.
	/// </summary>
	public class UICameraMGR
	{
		public static UICameraMGR Instance
		{
			get
			{
				return instance;
			}
		}
		static UICameraMGR instance = new UICameraMGR();

		GameObject gameObject = null;
		float projectionSizeWidth = 0.0f;
		float projectionSizeHeight = 0.0f;

		public void initialize(GameObject obj)
		{
			gameObject = obj;
			update();
		}

		public GameObject getObject()
		{
			return gameObject;
		}

		public void update()
		{
			Camera cam = (gameObject != null) ? gameObject.GetComponent<Camera>() : null;
			// The view is twice the orthographic size tall, or 2 units when there is no camera.
			projectionSizeHeight = (cam != null) ? cam.orthographicSize * 2.0f : 2.0f;
			// For example, an orthographic size of 5 and an aspect of 0.5625 give a height of 10
			// and a width of 5.625.
			projectionSizeWidth = projectionSizeHeight * SafeScreen.aspect;
		}

		public float getProjectionSizeWidth()
		{
			return projectionSizeWidth;
		}

		public float getProjectionSizeHeight()
		{
			return projectionSizeHeight;
		}
	}
}
