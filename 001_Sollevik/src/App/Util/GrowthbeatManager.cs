using Growthbeat;

namespace App.Util
{
	public enum PushEvent
	{
		PurchaseItem,
		PurchasePremium,
		PurchaseGuild
	}

	public enum PushTag
	{
		UID,
		AvatarGender,
		LTV,
		TotalPayment,
		CurrentJob,
		JobLevel,
		GuildPosition
	}

	/// <summary>
	/// Sends events and tags to the push-analytics service; a subkey is joined to the name as
	/// "Name_subkey".
	/// </summary>
	public class GrowthbeatManager
	{
		private static readonly GrowthbeatManager instance = new GrowthbeatManager();

		public static GrowthbeatManager GetInstance()
		{
			return instance;
		}

		public void TrackEventWithSubKey(PushEvent pushEvent, string subKey, string value)
		{
			GrowthPush.TrackEvent(pushEvent + "_" + subKey, value);
		}

		public void SetTag(PushTag tag, string value)
		{
			GrowthPush.SetTag(tag.ToString(), value);
		}

		public void SetTagWithSubKey(PushTag tag, string subKey, string value)
		{
			GrowthPush.SetTag(tag + "_" + subKey, value);
		}
	}
}
