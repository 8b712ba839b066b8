using App.Model.Shop;
using App.Util;

namespace App.Controller.Shop
{
    public class PremiumTabController : ShopTabController
    {
        protected override ShopDialogFlag Flag
        {
            get { return ShopDialogFlag.premium; }
        }

        protected override string ListKey
        {
            get { return "premiumList"; }
        }

        /// <summary>
        /// After a buy the list is asked for again, since stock and limits have changed.
        /// </summary>
        public void OnClickItem(ShopPremiumItem item)
        {
            var shop = Shop;
            ShowBuyDialog(item, false, () => CoroutineWrapper.BeginCoroutine(shop.UpdatePremiumList(), shop));
        }
    }
}
