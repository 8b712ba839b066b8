// Stand-in for the ASA attribution plugin (AsatPlugin): an ad service, not rebuilt; it only logs what it is sent.
using UnityEngine;

public static class AsatPlugin
{
	public static bool sandbox;

	public static void Track()
	{
		Debug.Log("AsatPlugin.Track sandbox=" + sandbox);
	}

	public static void Event(string eventKey, int count)
	{
		Debug.Log("AsatPlugin.Event " + eventKey + " x" + count);
	}

	public static void EventWithPrice(string eventKey, string currency, int price, int count)
	{
		Debug.Log("AsatPlugin.EventWithPrice " + eventKey + " " + price + " " + currency + " x" + count);
	}
}
