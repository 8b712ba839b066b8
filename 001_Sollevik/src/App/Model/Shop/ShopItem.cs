/*
 * A shop entry with an id; subclasses override its kind and payment getters.
 */
namespace App.Model.Shop
{
	[System.Serializable]
	public class ShopItem : ModelBase
	{
		public enum PaymentType
		{
			lupi,
			orb,
			cash,
			guild,
		}

		public enum ShopItemType
		{
			item,
			premium,
			direct,
			guild,
		}

		public string id;
		public PaymentType payment_type;

		/// <summary>
		/// ShopDirectItem returns cash here regardless of payment_type.
		/// </summary>
		public virtual PaymentType paymentType
		{
			get { return payment_type; }
		}

		public virtual ShopItemType type
		{
			get { return ShopItemType.item; }
		}
	}
}
