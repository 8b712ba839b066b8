using UnityEngine;

namespace Sy
{
	/// <summary>
	/// PlayerPrefs with flags kept as 0 or 1.
	/// </summary>
	public static class SyPlayerPrefs
	{
		public static bool GetBool(string key, bool defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
	}
}
