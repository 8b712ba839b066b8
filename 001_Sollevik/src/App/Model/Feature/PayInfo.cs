using System;
using App.Model.Shop;

namespace App.Model.Feature
{
	/// <summary>
	/// One way to pay for a draw: what it costs, what the player holds of it, and how often it may be used.
	/// </summary>
	[Serializable]
	public class PayInfo : ModelBase
	{
		public Gacha.PayType type;
		public int price;
		[JsonFx.JsonName(Name = "need_amount")]
		public int needAmount;
		[JsonFx.JsonName(Name = "stock_amount")]
		public int stockAmount;
		[JsonFx.JsonName(Name = "remain_count")]
		public int remainCount;
		public int mileage;
		public int count;
		public int step;
		/// <summary>
		/// When the draw opens again, or the steps start over.
		/// </summary>
		[JsonFx.JsonName(Name = "next_date")]
		public DateTime nextDate;
		/// <summary>
		/// The store item of a direct draw.
		/// </summary>
		public ShopDirectItem item;
	}
}
