using System.Collections;
using System.Collections.Generic;
using App.Model.Shop;
using App.View.Common;
using App.View.Common.Button;

namespace App.Controller.Shop
{
    /// <summary>
    /// A tab of the shop dialog: shows the list the dialog sets on its Dispatcher under ListKey, and
    /// switches the dialog's ticker to its flag when it loads.
    /// </summary>
    public abstract class ShopTabController : TabController
    {
        public ScrollView list;

        protected abstract ShopDialogFlag Flag { get; }
        protected abstract string ListKey { get; }

        protected ShopDialogController Shop
        {
            get { return (ShopDialogController)GetParentController(); }
        }

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            Shop.InitializeTabFlag(Flag);
            Dispatcher.Notify();
            yield break;
        }

        private void OnNotify(Dictionary<string, object> values)
        {
            object items;
            if (values.TryGetValue(ListKey, out items))
            {
                UpdateList((IList)items);
            }
        }

        public void UpdateList(IList items)
        {
            list.UpdateView(items);
        }

        /// <summary>
        /// Opens the shop's premium buy dialog on the item. A short balance there turns to the orb
        /// tab; closeEvent runs when a buy has gone through.
        /// </summary>
        protected void ShowBuyDialog(ShopPremiumItem item, bool isGuildItem, DialogController.OnCloseStart closeEvent)
        {
            var shop = Shop;
            var orbTab = shop.tabManager.GetTabs(null, false)[0].GetComponent<TabChangeButton>();
            Global.SceneManager.LoadDialog(shop.premiumBuyDialog, ControllerRequest.Create(new object[]
            {
                "item", item,
                "tab", orbTab,
                "isGuildItem", isGuildItem,
                "isDirectPaymentItem", item is ShopDirectItem,
                "closeEvent", closeEvent
            }));
        }
    }
}
