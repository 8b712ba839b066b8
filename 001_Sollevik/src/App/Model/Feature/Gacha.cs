using System.Linq;

namespace App.Model.Feature
{
	/// <summary>
	/// A draw as the gacha list gives it: its contents by kind and its pay options.
	/// </summary>
	[System.Serializable]
	public class Gacha : ModelBase
	{
		public enum PayType
		{
			direct,
			pay_orb,
			orb,
			ticket,
		}

		public int id;
		public string title;
		/// <summary>
		/// weapon, armor, anima, job, stepup or start_dash.
		/// </summary>
		public string type;
		[JsonFx.JsonName(Name = "ticket_image")]
		public string ticketImage;
		public int decision_rarity;
		public WeaponGachaContents[] weapon;
		public ArmorGachaContents[] guard;
		public AnimaGachaContents[] anima;
		[JsonFx.JsonName(Name = "pay_info")]
		public PayInfo payInfo;
		[JsonFx.JsonName(Name = "pay_infos")]
		public PayInfo[] payInfos;

		public bool IsWeaponGacha { get { return type == "weapon"; } }

		public bool IsArmorGacha { get { return type == "armor"; } }

		public bool IsAnimaGacha { get { return type == "anima"; } }

		public bool IsJobGacha { get { return type == "job"; } }

		public bool IsStepupGacha { get { return type == "stepup"; } }

		public bool IsStartDashGacha { get { return type == "start_dash"; } }

		/// <summary>
		/// Bought with money in the store.
		/// </summary>
		public bool IsDirectGacha
		{
			get { return payInfos != null && payInfos.Any(a => a.type == PayType.direct); }
		}
	}
}
