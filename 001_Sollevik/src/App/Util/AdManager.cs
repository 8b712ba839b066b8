/*
 * Sends purchase and tutorial-completion events to two ad attribution SDKs, AsatPlugin and Adjust,
 * through one lazily created singleton. Initialize must run before Instance is used. The private
 * constructor turns sandbox mode off and starts tracking.
 */
using BattleServer.Shared.UnityWrap;

namespace App.Util
{
	public class AdManager
	{
		public static AdManager Instance { get; private set; }

		public static void Initialize()
		{
			// Repeat calls keep the first instance, so the constructor and its tracking start run
			// only once.
			Instance = Instance ?? new AdManager();
		}

		private AdManager()
		{
			AsatPlugin.sandbox = false;
			AsatPlugin.Track();
		}

		public void SendEventPaymentCompleted(string productId, string productName, int price)
		{
			DebugWrap.Log(string.Format(
					"SendEventPaymentCompleted productId:{0}, productName:{1}, price:{2}",
					productId, productName, price), false);
			// ASA
			AsatPlugin.EventWithPrice(AdTokens.AsatEventKeySales, "JPY", price, 1);

			// Adjust
			var adjustEvent = new com.adjust.sdk.AdjustEvent(AdTokens.AdjustSalesToken);
			// Revenue is reported as the price in yen, the same currency given to AsatPlugin,
			// which also receives a count of 1.
			adjustEvent.setRevenue(price, "JPY");
			com.adjust.sdk.Adjust.trackEvent(adjustEvent);
		}

		public void SendEventTutorialCompleted()
		{
			DebugWrap.Log("SendEventTutorialCompleted", false);
			// ASA
			AsatPlugin.Event(AdTokens.AsatEventKeyTutorial, 1);

			// Adjust
			var adjustEvent = new com.adjust.sdk.AdjustEvent(AdTokens.AdjustTutorialToken);
			com.adjust.sdk.Adjust.trackEvent(adjustEvent);
		}

		/// <summary>
		/// Event keys and tokens passed to the SDK calls above.
		/// </summary>
		private static class AdTokens
		{
			public const string AsatAccessCodeIos = "YOUR_ASAT_ACCESS_CODE";
			public const string AsatEventKeySales = "YOUR_ASAT_SALES_EVENT_KEY";
			public const string AsatEventKeyTutorial = "YOUR_ASAT_TUTORIAL_EVENT_KEY";
			public const string AdjustAppToken = "YOUR_ADJUST_APP_TOKEN";
			public const string AdjustTutorialToken = "YOUR_ADJUST_TUTORIAL_TOKEN";
			public const string AdjustSalesToken = "YOUR_ADJUST_SALES_TOKEN";
		}
	}
}
