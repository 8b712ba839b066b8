namespace App.Model.Shop
{
	/// <summary>
	/// A package bought with money through the store.
	/// </summary>
	[System.Serializable]
	public class ShopDirectItem : ShopPremiumItem
	{
		public override PaymentType paymentType
		{
			get { return PaymentType.cash; }
		}

		public override ShopItemType type
		{
			get { return ShopItemType.direct; }
		}
	}
}
