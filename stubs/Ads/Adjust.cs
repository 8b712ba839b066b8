// Stand-in for the Adjust SDK (namespace com.adjust.sdk): an ad service, not rebuilt; it only logs the events it is sent.
using UnityEngine;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		readonly string token;
		double revenue;
		string currency;

		public AdjustEvent(string eventToken) { token = eventToken; }

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}

		public override string ToString()
		{
			return currency == null ? token : token + " " + revenue + " " + currency;
		}
	}

	public static class Adjust
	{
		public static void trackEvent(AdjustEvent adjustEvent)
		{
			Debug.Log("Adjust.trackEvent " + adjustEvent);
		}
	}
}
