/*
 * Orb tab: it gives ShopTabController the orb flag and the "orblist" key.
 */
namespace App.Controller.Shop
{
    public class OrbTabController : ShopTabController
    {
        protected override ShopDialogFlag Flag
        {
            get { return ShopDialogFlag.orb; }
        }

        protected override string ListKey
        {
            get { return "orblist"; }
        }

        public void ShowOrbList()
        {
            // Sends the tab's dispatcher values as OnNotify to every object under it.
            Dispatcher.Notify();
        }
    }
}
