using App.Controller;
using App.Model.Shop;
using App.View.Common;
using UnityEngine;

namespace App.View.Shop
{
	/// <summary>
	/// A row of a shop tab's list: the package's icon, name and price. A tap hands the package to
	/// the tab's OnClickItem.
	/// </summary>
	public class ShopItemView : MonoBehaviour
	{
		public UISprite icon;
		public TextView name;
		public TextView price;

		private ShopPremiumItem item;

		private void UpdateWidget(ShopPremiumItem item)
		{
			this.item = item;
			item.SetIcon(icon);
			name.text = item.name;
			price.text = item.price.ToString();
		}

		private void OnClick()
		{
			GetComponentInParent<TabController>().SendMessage("OnClickItem", item);
		}
	}
}
