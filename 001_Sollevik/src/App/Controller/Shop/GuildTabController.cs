/*
 * Guild tab of the shop: it gives ShopTabController the guild flag and the "guildList" key, shows
 * the guild coin held, and opens the buy dialog for a package.
 */
using App.Model.Shop;
using App.Util;
using App.View.Common;

namespace App.Controller.Shop
{
    /// <summary>
    /// The guild packages, bought with guild coin; shows the coin the user holds.
    /// </summary>
    public class GuildTabController : ShopTabController
    {
        public TextView guildPoint;

        protected override ShopDialogFlag Flag
        {
            get { return ShopDialogFlag.guild; }
        }

        protected override string ListKey
        {
            get { return "guildList"; }
        }

        public void UpdateGuildPoint()
        {
            guildPoint.text = Global.UserService.OwnUser.privacyData.guild_coin.ToString();
        }

        public void OnClickItem(ShopPremiumItem item)
        {
            // The shop is taken into a local here, so the refresh after a buy runs the guild list
            // update on that shop.
            var shop = Shop;
            ShowBuyDialog(item, true, () => CoroutineWrapper.BeginCoroutine(shop.UpdateGuildList(), shop));
        }
    }
}
