/*
 * Shows a dialog for buying premium, guild and direct-payment shop items. OnLoad fills the view
 * from a ShopPremiumItem and builds the package list with extra orb rows. The confirm button
 * checks the remaining count and opens OfferwallBuyConfirmDialog, whose yes action calls
 * OnClickBuyButton. OnClickBuyButton checks the balance and starts PurchaseItem, which calls the
 * service for the item's kind, checks the response status, refreshes the user and shows a success
 * dialog. closeFun closes the dialog on every outcome, and the caller's close event is attached
 * only after a successful purchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sy.Util;
using App.Util;
using App.View.Common;
using App.View.Common.Button;
using App.Service;
using App.Model.Shop;
using BattleServer.Shared.Logic;
using App.Model;
using Sollevik;
using UnityEngine;


namespace App.Controller.Shop
{
    public class ShopPremiumBuyDialogController : DialogController
    {
        [SerializeField] private ScrollView package;
        [SerializeField] private UISprite icon;
        [SerializeField] private TextView name;
        [SerializeField] private TextView description;
        [SerializeField] private TextView price;
        [SerializeField] private UIButton buyButton;

        private ShopPremiumItem item;
        /// <summary>
        /// ShopService instance created with the controller.
        /// </summary>
        private ShopService shopService = new ShopService();
        private TabChangeButton shopTab;
        /// <summary>
        /// Close action used on every outcome; it is the caller's "closeFun" or, by default,
        /// closing this dialog.
        /// </summary>
        private System.Action closeFun;
        /// <summary>
        /// Caller's close event, held here and copied into onCloseStart only after a successful
        /// purchase.
        /// </summary>
        private DialogController.OnCloseStart closeEvent_;
        private bool isGuildItem;
        private bool isDirectPaymentItem;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            var _item = request.Get<ShopPremiumItem>("item");
            // Without an item, loading stops early and every field keeps its previous value.
            if (_item == null)
            {
                yield break;
            }
            item = _item;
            shopTab = request.Get<TabChangeButton>("tab");
            closeFun = request.Get<System.Action>("closeFun");
            if (closeFun == null)
            {
                closeFun = () => { this.Close(true); };
            }
            isGuildItem = request.Get<bool>("isGuildItem");
            isDirectPaymentItem = request.Get<bool>("isDirectPaymentItem");
            closeEvent_ = request.Get<DialogController.OnCloseStart>("closeEvent");
            // Cleared so that closing without buying does not run the caller's close event.
            onCloseStart = null;

            buyButton.enabled = true;
            item.SetIcon(icon);
            name.text = item.name;
            description.text = item.detail;
            price.text = item.price.ToString();
            // Each child of the price label is shown only when its name equals the item's payment
            // type as a string, so exactly the matching currency marker is visible.
            foreach (Transform chlid in price.transform)
            {
                chlid.gameObject.SetActive(chlid.name == item.paymentType.ToString());
            }
            Dispatcher.Notify();

            var listPackage = CreateBonusContetListWithOrb(item);
            this.package.UpdateView(listPackage, false, 0);
            yield return 0;
        }

        /// <summary>
        /// Copies item.package so the item's own list is not changed, then adds an orb row when
        /// quantity is positive and an extra orb row when addition is positive; quantity 100 with
        /// addition 20 adds both rows.
        /// </summary>
        private List<BonusContent> CreateBonusContetListWithOrb(ShopPremiumItem item)
        {
            var list = new List<BonusContent>(item.package);
            if (item.quantity > 0)
            {
                list.Add(new BonusContent()
                    {
                        type = BonusContentType.orb,
                        quantity = item.quantity,
                    });
            }
            if (item.addition > 0)
            {
                list.Add(new BonusContent()
                    {
                        type = BonusContentType.orb_additional,
                        quantity = item.addition,
                    });
            }
            return list;
        }

        public void OnClickBuyConfirmButton()
        {
            // Only a remaining count of exactly 0 blocks the purchase; the dialog then explains
            // the limit and closes through closeFun.
            if (item.remain_count == 0)
            {
                CoroutineWrapper.BeginCoroutine(SySingleton<ConfirmDialogManager>.Instance.ShowDialog("ShopDialogAlreadyLimitMessage", "ok",
                    () => { closeFun(); return new System.Collections.ArrayList().GetEnumerator(); },
                    true), this);
                return;
            }
            System.Action yesEvent = () =>
            {
                OnClickBuyButton();
            };
            // The actual purchase is deferred to OfferwallBuyConfirmDialog, which receives the
            // item and runs yesEvent on confirmation.
            var request = ControllerRequest.Create(new object[] { "item", item, "process", yesEvent });
            CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.OfferwallBuyConfirmDialog, request, true), null);
        }

        public void OnClickBuyButton()
        {
            // Later clicks return here once a purchase has started, because the first click clears
            // the flag.
            if (!closeDialogButton.buttonEnabled)
            {
                return;
            }
            closeDialogButton.buttonEnabled = false;

            // Guild items are paid in guild coins and all others in orbs; direct-payment items
            // skip the balance check below.
            int have_orb = isGuildItem ? Global.UserService.OwnUser.privacyData.guild_coin : Global.UserService.OwnUser.orb;
            // For example, 50 orbs against an item price of 80 on a non-direct item leads to the
            // not-enough dialogs instead of a purchase.
            if (have_orb >= item.orb || isDirectPaymentItem)
            {
                CoroutineWrapper.BeginCoroutine(PurchaseItem(), null);
            }
            else
            {
                if (isGuildItem)
                {
                    CoroutineWrapper.BeginCoroutine(SySingleton<ConfirmDialogManager>.Instance.ShowDialog("ShopDialogFailedTitleAtGuild", "ok",
                        null, true), this);
                }else
                {
                    CoroutineWrapper.BeginCoroutine(
                    SySingleton<ConfirmDialogManager>.Instance.ShowDialog(
                        "ShopDialogFailedTitle",
                        "ShopDialogFailedNote",
                        "ok",
                        "Cancel",
                        () =>
                        {
                            if (shopTab != null)
                            {
                                shopTab.OnClickWithoutSE();
                                closeFun();
                                return new System.Collections.ArrayList().GetEnumerator();
                            }
                            else
                            {
                                // An empty request sets no tab flags and no close event, so the
                                // new shop dialog opens on its orb tab.
                                return Global.SceneManager.ShowDialog(SceneManager.Prefabs.ShopDialog, new ControllerRequest(), true);
                            }
                        },
                        null, true), this);
                }
            }
        }

        /// <summary>
        /// Reads the response that matches the item kind; a missing response gives unknown, which
        /// PurchaseItem treats as an error.
        /// </summary>
        private ShopService.ShopItemStatusType GetResponseStatusType(ShopService service)
        {
            if (isGuildItem)
            {
                if(service.responseGuild != null)
                {
                    return service.responseGuild.status;
                }
            }
            else if(service.responsePremium != null)
            {
                return service.responsePremium.status;
            }
            return ShopService.ShopItemStatusType.unknown;
        }

        /// <summary>
        /// Waits frame by frame until the purchase callback runs, and reports the completed payment
        /// with the paid quantity from that callback.
        /// </summary>
        private IEnumerator PurchaseDirect(string id) {
            var isWaiting = true;
            Util.Purchase.Execute(id, (info) =>
            {
                isWaiting = false;
                AdManager.Instance.SendEventPaymentCompleted(this.item.id, this.item.name, info.Payment.PaidQuantity);
            });
            while (isWaiting) {
                yield return 0;
            }
        }
        
        private IEnumerator PurchaseItem()
        {
            // A new service per purchase, so GetResponseStatusType reads only this purchase's
            // responses.
            ShopService shopService = new ShopService();
            if (isGuildItem)
            {
                // The item is cast to the guild subtype; the same pattern passes the direct
                // subtype below.
                yield return CoroutineWrapper.BeginCoroutine(shopService.GuildBuyItem(item as ShopGuildItem, 1), null);
            }
            else if (isDirectPaymentItem)
            {
                // The store payment finishes before the server is told about the direct purchase.
                yield return CoroutineWrapper.BeginCoroutine(PurchaseDirect(this.item.id), null);
                yield return CoroutineWrapper.BeginCoroutine(shopService.DirectBuyItem(item as ShopDirectItem), null);
            } else
            {
                yield return CoroutineWrapper.BeginCoroutine(shopService.PremiumBuyItem(item, 1), null);
            }

            // Direct payment has no status to check; any other buy stops here unless the status is
            // success.
            if (!isDirectPaymentItem)
            {
                ShopService.ShopItemStatusType status = GetResponseStatusType(shopService);
                // Each failure status shows its own message and then closes through closeFun
                // without touching the caller's close event.
                if (status == ShopService.ShopItemStatusType.lack)
                {
                    CoroutineWrapper.BeginCoroutine(SySingleton<ConfirmDialogManager>.Instance.ShowDialog("ShopDialogFailedTitle",
                        "Close", null, true), null);
                    closeFun();
                    yield break;
                }
                else if (status == ShopService.ShopItemStatusType.over_limit)
                {
                    CoroutineWrapper.BeginCoroutine(SySingleton<ConfirmDialogManager>.Instance.ShowDialog("ShopDialogAlreadyClosed",
                        "Close", null, true), null);
                    closeFun();
                    yield break;
                }
                else if (status != ShopService.ShopItemStatusType.success)
                {
                    CoroutineWrapper.BeginCoroutine(SySingleton<ConfirmDialogManager>.Instance.ShowDialog("PurchaseError", "Close",
                        null, true), null);
                    closeFun();
                    yield break;
                }
            }
            // Balances are refreshed before the sound and success dialog, so the header shows the
            // new values.
            yield return CoroutineWrapper.BeginCoroutine(OnUserUpdate(), null);
            Sy.Util.SyAudio.PlaySystemSE("sys_cast_skill_a");
            ShowSuccessDialog(item.name);
            // Attaching the caller's close event just before closing ensures it runs only after a
            // successful purchase.
            onCloseStart = closeEvent_;
            closeFun();
        }

        private IEnumerator OnUserUpdate()
        {
            // The orb balance is fetched first, then the full user record, then push tags and the
            // header are updated from it.
            yield return CoroutineWrapper.BeginCoroutine(Global.UserService.RequestOrbBalance(), null);
            yield return CoroutineWrapper.BeginCoroutine(Global.UserService.RequestOwnUser(false), null);
            Global.UserService.SetOrbPushTags();
            HeaderManager.DispatcherNotify();
        }

        private void ShowSuccessDialog(string name)
        {
            System.Func<IEnumerator> yesEvent = () =>
            {
                // The OK action finds the mini alert by its prefab and closes it.
                Global.SceneManager.FindDialog(SceneManager.Prefabs.ShopMiniAlertDialog).Close();
                return new System.Collections.ArrayList().GetEnumerator();
            };
            var request = ControllerRequest.Create(new object[]{"TitleText", string.Format(Localization.Get("ShopDialogSuccessNote"), name), "ConfirmText", Localization.Get("ShopDialogSuccessSubNote"), "YesButtonText", Localization.Get("Close"), "onOk", yesEvent});
            CoroutineWrapper.BeginCoroutine(
                Global.SceneManager.ShowDialog( SceneManager.Prefabs.ShopMiniAlertDialog , request, true), null);
        }
    }
}
