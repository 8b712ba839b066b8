using UnityEngine;

namespace App.View.Common.Button
{
	/// <summary>
	/// Presses the button's object in while it is held down.
	/// </summary>
	public class UIButtonAnimation : MonoBehaviour
	{
		public float pressedScale = 0.9f;

		private void OnPress(bool pressed)
		{
			if (enabled)
			{
				transform.localScale = Vector3.one * (pressed ? pressedScale : 1f);
			}
		}
	}
}
