/*
 * Describes a premium shop item whose payment and item type report guild, and which carries a
 * guild level requirement.
 */
using App.Model.Shop;

namespace App.Model.Shop
{
	public class ShopGuildItem : ShopPremiumItem
	{
		public int guild_level;

		public override ShopItem.PaymentType paymentType
		{
			get { return ShopItem.PaymentType.guild; }
		}

		public override ShopItem.ShopItemType type
		{
			get { return ShopItem.ShopItemType.guild; }
		}

		public bool CanBuy(int guildLevel)
		{
			// Example: with guild_level 3, a buyer at level 2 cannot buy, while level 3 or higher
			// can, given stock and limit remain.
			return this.remain_count > 0 && this.buy_limit_quantity > 0 && !(this.guild_level > guildLevel);
		}
	}
}
