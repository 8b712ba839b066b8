using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// Masks the camera from touches while touchEnabled is off.
	/// </summary>
	public class CameraMask : MonoBehaviour
	{
		public static bool touchEnabled = true;
	}
}
