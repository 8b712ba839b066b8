/*
 * Item tab: it only gives ShopTabController the item flag and the "itemlist" key.
 */
namespace App.Controller.Shop
{
    public class ItemTabController : ShopTabController
    {
        protected override ShopDialogFlag Flag
        {
            get { return ShopDialogFlag.item; }
        }

        protected override string ListKey
        {
            get { return "itemlist"; }
        }
    }
}
