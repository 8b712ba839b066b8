using App.Service;
using UnityEngine;
using UnityEngine.UI;

namespace App.Util
{
	public static class UnityUtil
	{
		/// <summary>
		/// Takes every child off the object at once and destroys it.
		/// </summary>
		public static void ClearChild(GameObject parent)
		{
			foreach (Transform child in parent.transform)
			{
				child.SetParent(null);
				Object.Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Writes the time left until the date into the label, as hours, minutes and seconds into
		/// the text of the key, and gives the seconds until the shown second changes.
		/// </summary>
		public static float RunningTime(Text label, System.DateTime until, string locKey)
		{
			var remain = until - HttpClient.ServerTimeNow;
			label.text = string.Format(Localization.Get(locKey), (int)remain.TotalHours, remain.Minutes, remain.Seconds);
			var wait = (float)(remain.TotalSeconds % 1.0);
			return wait > 0f ? wait : 1f;
		}
	}
}
