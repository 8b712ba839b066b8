/*
 * Runs the shop dialog that hosts the orb, item, premium and guild tabs, plus a scrolling ticker.
 * OnLoad anchors the background to the camera and starts ShowDataList without waiting for it.
 * ShowDataList picks the opening tab from request flags, loads the product list, fetches shop data
 * into tab dispatchers and groups the tickers by tab before the ticker loop starts. The ticker
 * loop reads currentTabFlag and markyIndex every five seconds; InitializeTabFlag changes them when
 * the tab changes. A gacha raycaster disabled on load is re-enabled in OnUnload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Service;
using App.Util;
using App.View.Common;
using App.View.Common.Button;
using UnityEngine;

namespace App.Controller.Shop
{
    public class ShopDialogController : DialogController
    {
        public UISprite background;
        public TabManager tabManager;
        public OrbTabController orbTab;
        public ItemTabController itemTab;
        public PremiumTabController premiumTab;
        public GuildTabController guildTab;
        public ShopBuyDialogController buyDialog;
        public ShopPremiumBuyDialogController premiumBuyDialog;
        public AgeVerificationDialogController ageVerificationDialog;

        /// <summary>
        /// Tab whose tickers the ticker loop shows; it changes only through InitializeTabFlag.
        /// </summary>
        private ShopDialogFlag currentTabFlag;
        /// <summary>
        /// Position of the next ticker to show within the current tab's array.
        /// </summary>
        private int markyIndex;
        [SerializeField]
        private MarkyController markyController;
        private ShopService shopService;
        /// <summary>
        /// Filled once per ShowDataList with one array per tab flag; the ticker loop indexes it by
        /// currentTabFlag.
        /// </summary>
        private Dictionary<ShopDialogFlag, ShopTicker[]> tickerDictionary = new Dictionary<ShopDialogFlag, ShopTicker[]>();
        /// <summary>
        /// Set only when the dialog opens over the gacha top panel, so OnUnload knows whether to
        /// re-enable it.
        /// </summary>
        private UnityEngine.UI.GraphicRaycaster rayCaster;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            markyController.Initialize();
            // Anchoring the background's sides to the camera for this layer lets it stretch to the
            // screen width; Unload detaches these anchors again.
            Camera camera = NGUITools.FindCameraForLayer(this.gameObject.layer);
            background.leftAnchor.target = camera.transform;
            background.rightAnchor.target = camera.transform;
            background.UpdateAnchors();
            // For example, ShopConfirmDialogController passes a callback here that refreshes its
            // orb label when this dialog closes.
            onCloseStart = request.Get<DialogController.OnCloseStart>("closeEvent");
            // Not awaited, so OnLoad finishes and the dialog appears before the shop data arrives.
            CoroutineWrapper.BeginCoroutine(ShowDataList(request), this);
            this.guildTab.UpdateGuildPoint();

            if (Global.SceneManager.CurrentPanelIs<Gacha.GachaTopPanelController>())
            {
                Controller.Gacha.GachaTopPanelController panel = Global.SceneManager.GetCurrentPanel() as Controller.Gacha.GachaTopPanelController;
                this.rayCaster = panel.GachaTopController.GetComponent<UnityEngine.UI.GraphicRaycaster>();
                // With the gacha canvas raycaster disabled, that UI stops taking pointer events
                // while the shop is on top of it.
                this.rayCaster.enabled = false;
            }

            yield return 0;
        }

        public override IEnumerator OnUnload()
        {
            if (this.rayCaster != null)
            {
                this.rayCaster.enabled = true;
                this.rayCaster = null;
            }
            // The raycaster is restored before the base unload runs.
            yield return CoroutineWrapper.BeginCoroutine(base.OnUnload(), null);
        }

        public void InitializeTabFlag(ShopDialogFlag flag)
        {
            currentTabFlag = flag;
            // Restarting at zero makes the new tab's tickers begin from its first entry.
            markyIndex = 0;
        }

        public void CloseBuyDialog()
        {
            // Only one buy dialog is closed, checking the normal one before the premium one;
            // ShopConfirmDialogController.ShowShop relies on this.
            if (buyDialog.gameObject.activeSelf)
            {
                buyDialog.Close();
            }else if(premiumBuyDialog.gameObject.activeSelf)
            {
                premiumBuyDialog.Close();
            }
        }

        private IEnumerator ShowDataList(ControllerRequest request)
        {
            // The flags are checked in the order item, premium, guild, and the first true one
            // wins, mapping to tab list positions 1, 2 and 3; with none set, the orb tab loads.
            bool showItem = request.Get<bool>("showItem"); 
            bool showPremium = request.Get<bool>("showPremium");
            bool showGuild = request.Get<bool>("showGuild");
            TabChangeButton tabItem = null;
            if (showItem)
            {
                List<GameObject> tabs = tabManager.GetTabs(null, false);
                tabItem = tabs[1].GetComponent<TabChangeButton>();
                tabManager.ResetTabsPosition(tabItem.tabIndex, true);
            }
            else if (showPremium)
            {
                List<GameObject> tabs = tabManager.GetTabs(null, false);
                tabItem = tabs[2].GetComponent<TabChangeButton>();
                tabManager.ResetTabsPosition(tabItem.tabIndex, true);
            }
            else if(showGuild)
            {
                List<GameObject> tabs = tabManager.GetTabs(null, false);
                tabItem = tabs[3].GetComponent<TabChangeButton>();
                tabManager.ResetTabsPosition(tabItem.tabIndex, true);
            }

            // Starts loading the product list; the loop at the end of this coroutine waits for
            // Purchase.isDone.
            Util.Purchase.LoadProductList();
            yield return CoroutineWrapper.BeginCoroutine(GetShopItemList(), this);

            // Clearing first matters because Dictionary.Add throws on a key that is already
            // present.
            tickerDictionary.Clear();
            // Tickers are split by their type string; a ticker whose type matches none of the four
            // is dropped.
            tickerDictionary.Add(ShopDialogFlag.item, shopService.Tickers.Where((App.Service.ShopTicker ticker) => ticker.type == "item").ToArray());
            tickerDictionary.Add(ShopDialogFlag.orb, shopService.Tickers.Where((App.Service.ShopTicker ticker) => ticker.type == "orb").ToArray());
            tickerDictionary.Add(ShopDialogFlag.premium, shopService.Tickers.Where((App.Service.ShopTicker ticker) => ticker.type == "premium").ToArray());
            tickerDictionary.Add(ShopDialogFlag.guild, shopService.Tickers.Where((App.Service.ShopTicker ticker) => ticker.type == "guild").ToArray());
            
            // The ticker loop starts only after the dictionary holds all four keys, because it
            // indexes it directly.
            CoroutineWrapper.BeginCoroutine(StartTickerRoutine(), this);
            if (tabItem != null)
            {
                // A chosen tab loads without waiting, while the default orb tab is awaited.
                CoroutineWrapper.BeginCoroutine(tabItem.LoadTab(null), null);
            }
            else
            {
                orbTab.ShowOrbList();
                yield return CoroutineWrapper.BeginCoroutine(Global.SceneManager.LoadTab(orbTab, null), null);
            }
            // Keeps the coroutine running, one frame at a time, until the product list finishes
            // loading.
            while (!Util.Purchase.isDone)
            {
                yield return 0;
            }
        }

        public override YieldInstruction Unload()
        {
            background.leftAnchor.target = null;
            background.rightAnchor.target = null;
            background.UpdateAnchors();
            // Resetting the tabs to position 0 makes the next opening start from the first tab.
            tabManager.ResetTabsPosition(0, true);
            return base.Unload();
        }

        private IEnumerator GetShopItemList()
        {
            // The service is kept in a field because UpdatePremiumList and UpdateGuildList reuse
            // it, so they need this to have run first.
            shopService = new ShopService();
            yield return CoroutineWrapper.BeginCoroutine(shopService.RequestItems(), this);
            orbTab.Dispatcher.Set("orblist", shopService.Orbs);
            itemTab.Dispatcher.Set("itemlist", shopService.Items);
            // Premium items that are over or closed are removed before the tab sees the list.
            premiumTab.Dispatcher.Set("premiumList", shopService.premiumList.FindAll((App.Model.Shop.ShopPremiumItem a) =>{ return (!(a.IsOver || a.IsClosed));}));
            guildTab.Dispatcher.Set("guildList", shopService.guildList);
        }

        public IEnumerator UpdatePremiumList()
        {
            // Refetches all shop data but refreshes only the premium tab, using the same
            // over/closed filter.
            yield return CoroutineWrapper.BeginCoroutine(shopService.RequestItems(), this);
            premiumTab.UpdateList(shopService.premiumList.FindAll((App.Model.Shop.ShopPremiumItem a) =>{ return (!(a.IsOver || a.IsClosed));}));
        }

        public IEnumerator UpdateGuildList()
        {
            yield return CoroutineWrapper.BeginCoroutine(shopService.RequestItems(), this);
            guildTab.UpdateList(shopService.guildList);
            guildTab.UpdateGuildPoint();
        }

        public void OnClickLawLink()
        {
            CoroutineWrapper.BeginCoroutine(
            Global.SceneManager.ShowDialog(
                SceneManager.Prefabs.WebViewDialog, ControllerRequest.Create(new object[]
            {
                "url", "law/tokusho"
            }), true), this);
        }
        /// <summary>
        /// Every five seconds it shows at most one ticker from the current tab. An entry outside
        /// its window still uses up its turn. Example: with three tickers the index runs 0, 1, 2
        /// and then wraps to 0.
        /// </summary>
        private IEnumerator StartTickerRoutine()
        {
            while (true)
            {
                string message = string.Empty;
                // The length check also covers an index left too high after the tab changed
                // without InitializeTabFlag.
                if (this.tickerDictionary[this.currentTabFlag] != null && this.tickerDictionary[this.currentTabFlag].Length > this.markyIndex)
                {
                    ShopTicker[] tickers = this.tickerDictionary[this.currentTabFlag];
                    int index = this.markyIndex;
                    this.markyIndex = index + 1;
                    ShopTicker ticker = tickers[index];
                    DateTime serverTime = HttpClient.ServerTimeNow;
                    // Both bounds are strict, so a ticker is hidden at exactly its start or end
                    // time.
                    if (ticker.end_date > serverTime && ticker.start_date < serverTime)
                    {
                        message = ticker.ticker_text;
                    }
                }
                if (!string.IsNullOrEmpty(message))
                {
                    this.markyController.AddMarky(message);
                }
                // With an empty array the index resets to 0 on every pass and nothing is shown.
                if (this.tickerDictionary[this.currentTabFlag].Length <= this.markyIndex)
                {
                    this.markyIndex = 0;
                }
                yield return new WaitForSeconds(5f);
            }
        }
    }
}
