using UnityEngine;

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
	}
}
