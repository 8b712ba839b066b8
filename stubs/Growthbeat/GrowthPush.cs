// Stand-in for the Growthbeat push-analytics SDK (GrowthPush): a remote service, not rebuilt; it only logs the events and tags it is sent.
using UnityEngine;

namespace Growthbeat
{
	public static class GrowthPush
	{
		public static void TrackEvent(string name, string value)
		{
			Debug.Log("GrowthPush.TrackEvent " + name + "=" + value);
		}

		public static void SetTag(string name, string value)
		{
			Debug.Log("GrowthPush.SetTag " + name + "=" + value);
		}
	}
}
