using System;
using System.Collections.Generic;
using App.Service;

namespace App.Model.Shop
{
	[System.Serializable]
	public class ShopPremiumItem : ShopItem
	{
		public string name;
		public string detail;
		public int price;
		public int quantity;
		public int addition;
		public int remain_count;
		public int buy_limit_quantity;
		public int orb;
		public string icon;
		public DateTime? end_date;
		public List<BonusContent> package = new List<BonusContent>();

		public override ShopItemType type
		{
			get { return ShopItemType.premium; }
		}

		/// <summary>
		/// Sold out, or bought up to the limit.
		/// </summary>
		public bool IsOver
		{
			get { return remain_count <= 0 || buy_limit_quantity <= 0; }
		}

		/// <summary>
		/// Past its end date by the server's clock.
		/// </summary>
		public bool IsClosed
		{
			get { return end_date.HasValue && end_date.Value <= HttpClient.ServerTimeNow; }
		}

		public void SetIcon(UISprite sprite)
		{
			sprite.spriteName = icon;
		}
	}
}
