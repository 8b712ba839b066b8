using UnityEngine;

namespace App.Util.UI
{
	/// <summary>
	/// Turns the target round as a finger drags sideways.
	/// </summary>
	public class Gacha3DAvatarRotator : MonoBehaviour
	{
		[SerializeField] private float degreesPerPixel = 0.5f;

		public Transform targetTransform;

		void Update()
		{
			if (targetTransform == null || Input.touchCount != 1) return;

			var touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved)
			{
				targetTransform.Rotate(0f, -touch.deltaPosition.x * degreesPerPixel, 0f);
			}
		}
	}
}
