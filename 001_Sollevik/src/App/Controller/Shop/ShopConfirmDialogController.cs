/*
 * Shows a confirmation dialog for spending orbs on AP or lupi. OnLoad copies request values into
 * fields and labels, and the buy handlers later read the orb costs back from those labels with
 * int.Parse. closeDialogButton.buttonEnabled doubles as a guard against repeated clicks, and both
 * handlers clear it first. When the orb balance is too low, ShowShop asks the user to either
 * switch to the caller's shop tab or open a fresh ShopDialog. Update taps the refill-all button by
 * itself in smoke-test mode.
 */
using System.Collections;
using App.Model.Master;
using App.Util;
using App.View.Common;
using App.View.Common.Button;
using App.Service;
using BattleServer.Shared.Logic;
using UnityEngine;
using Sy.Util;

namespace App.Controller.Shop
{
    public class ShopConfirmDialogController : DialogController
    {
        /// <summary>
        /// Orb cost of the requested amount; OnClickBuyButton parses this label's text back as the
        /// price to compare with the balance.
        /// </summary>
        [SerializeField] private TextView orb;
        [SerializeField] private TextView lupi;
        [SerializeField] private TextView title;
        [SerializeField] private TextView name;
        [SerializeField] private SpriteView icon;
        [SerializeField] private TextView quantity;
        /// <summary>
        /// Orb cost of filling AP up to ap_max; OnClickAllButton parses it back, so it is only set
        /// when the all button is shown.
        /// </summary>
        [SerializeField] private TextView allOrb;
        [SerializeField] private UIButton allButton;
        [SerializeField] private UIButton resolveButton;

        private System.Func<IEnumerator> onBuyFunc;
        private System.Func<IEnumerator> onCloseFunc;
        /// <summary>
        /// Optional shop tab button from the request; when it is present, ShowShop switches to that
        /// tab instead of opening a new shop dialog.
        /// </summary>
        private TabChangeButton shopTab;
        
        /// <summary>
        /// Amount requested by the caller; for AP it is passed to RestoreAp and also bounds whether
        /// the refill-all option appears.
        /// </summary>
        private int point;
        private string typeName;
        /// <summary>
        /// Smoke-test timer accumulated in Update; it is reset to zero on load.
        /// </summary>
        private float timeToNext;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // Caller-supplied coroutine run after a successful purchase, under the request key
            // "process".
            onBuyFunc = request.Get<System.Func<IEnumerator>>("process");
            onCloseStart = request.Get<DialogController.OnCloseStart>("close");
            
            point = request.Get<int>("point");
            lupi.text = point.ToString();
            orb.text = request.Get<int>("orb").ToString();
            typeName = request.Get<string>("name");
            // Only the exact name "AP" selects the AP icon, giving "icon_AP_001"; every other name
            // gets "icon_lupi_001".
            icon.spriteName = string.Format("icon_{0}_001", (typeName == "AP" ? "AP" : "lupi"));
            name.text = Localization.Get(typeName);
            shopTab = request.Get<TabChangeButton>("tab");
            timeToNext = 0;

            System.DateTime dateTimeNow = HttpClient.ServerTimeNow;
            int ap = Global.UserService.OwnUser.GetCurrentAp(dateTimeNow);
            // The all button appears only for AP when the missing AP is at least point: ap_max
            // 100, current 30, point 50 gives a gap of 70, so it shows and is priced for 70 AP.
            if (typeName == "AP" && Global.UserService.OwnUser.ap_max - ap >= point)
            {
                allButton.gameObject.SetActive(true);
                allOrb.text = Orb.GetOrbByAp(Global.UserService.OwnUser.ap_max-ap).ToString();
                // The resolve button moves right to x 110 to sit beside the all button, and
                // otherwise stays centred at x 0.
                resolveButton.transform.localPosition = new Vector3(110, -100);
            }else
            {
                allButton.gameObject.SetActive(false);
                resolveButton.transform.localPosition = new Vector3(0, -100);
            }
            quantity.text = Global.UserService.OwnUser.orb.ToString();

            title.text = string.Format(
                Localization.Get("ShopDialogShortLupiTitle"), name.text);
            Dispatcher.Notify();
            yield return 0;
        }
        
        void Update()
        {
            // No auto-tapping while a dialog is still loading, so the smoke test never clicks a
            // half-built dialog.
            if (Global.SceneManager.dialogLoading)
            {
                return;
            }
            if (Sy.SyPlayerPrefs.GetBool("IsSmokeTest", false))
            {
                timeToNext += Time.deltaTime;
                // Once the elapsed time passes the configured autoPlaySpeed result, the all button
                // is tapped automatically.
                if (timeToNext > SingleMasterCacher<ConfigCacher, App.Model.Master.ClientConfig>.Instance().Config.autoPlaySpeed.result)
                {
                    CoroutineWrapper.BeginCoroutine(OnClickAllButton(), this);
                    // A negative reset makes the next auto tap wait about 120 seconds more than
                    // the configured interval.
                    timeToNext = -120;
                }
            }
        }

        public IEnumerator OnClickBuyButton()
        {
            // A second click while a purchase is running returns here, because the first click
            // cleared the flag below.
            if (!closeDialogButton.buttonEnabled)
            {
                yield break;
            }
            closeDialogButton.buttonEnabled = false;

            // The price comes from the orb label; a balance of 5 against "10" sends the user to
            // the shop prompt instead of buying.
            if (Global.UserService.OwnUser.orb < int.Parse(orb.text))
            {
                yield return CoroutineWrapper.BeginCoroutine(ShowShop(), null);
                // Only this short-of-orbs path re-enables the button, so the user can try again
                // after topping up.
                closeDialogButton.buttonEnabled = true;
                yield break;
            }
            // For AP, the restore runs first, then the user record is refetched and push tags
            // updated before the caller's callback; lupi runs only the callback, and any other
            // name just closes.
            if (typeName == "AP")
            {
                ShopService servise = new ShopService();
                yield return CoroutineWrapper.BeginCoroutine(servise.RestoreAp(point), this);
                yield return CoroutineWrapper.BeginCoroutine(Global.UserService.RequestOwnUser(true), this);
                Global.UserService.SetOrbPushTags();
                yield return CoroutineWrapper.BeginCoroutine(onBuyFunc(), this);
            }
            else if (typeName.ToLower() == "lupi")
            {
                yield return CoroutineWrapper.BeginCoroutine(onBuyFunc(), this);
            }
            this.Close(true);
        }

        /// <summary>
        /// Same guard as the buy button, but it checks the full-refill price and closes the dialog
        /// on both the success and the short-orb paths.
        /// </summary>
        public IEnumerator OnClickAllButton()
        {
            if (!closeDialogButton.buttonEnabled)
            {
                yield break;
            }
            closeDialogButton.buttonEnabled = false;

            if (Global.UserService.OwnUser.orb >= int.Parse(allOrb.text))
            {
                ShopService servise = new ShopService();
                // Passes 0 where the single buy passes point, then refreshes the user the same way
                // as OnClickBuyButton.
                yield return CoroutineWrapper.BeginCoroutine(servise.RestoreAp(0), this);
                yield return CoroutineWrapper.BeginCoroutine(Global.UserService.RequestOwnUser(true), this);
                Global.UserService.SetOrbPushTags();
                yield return CoroutineWrapper.BeginCoroutine(onBuyFunc(), this);
            }else
            {
                yield return CoroutineWrapper.BeginCoroutine(ShowShop(), this);
            }

            this.Close(true);
        }

        private IEnumerator ShowShop()
        {
            // On ok, the callback either redirects to the existing shop tab or opens a new
            // ShopDialog; cancel passes no callback.
            yield return CoroutineWrapper.BeginCoroutine(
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
                            ShopDialogController Dialog = Global.SceneManager.FindDialog(SceneManager.Prefabs.ShopDialog) as ShopDialogController;
                            // Closes whichever buy dialog is open in the shop dialog, then this
                            // confirm dialog, so only the shop tab stays visible.
                            Dialog.CloseBuyDialog();
                            this.Close(true);
                            // An empty enumerator satisfies the Func<IEnumerator> callback when
                            // there is nothing left to wait for.
                            return new System.Collections.ArrayList().GetEnumerator();
                        }
                        else
                        {
                            // ShopDialogController.OnLoad reads this "closeEvent" into
                            // onCloseStart, so the orb count here is refreshed after the user
                            // leaves the shop.
                            DialogController.OnCloseStart closeEvent = () =>
                            {
                                quantity.text = Global.UserService.OwnUser.orb.ToString();
                            };
                            ControllerRequest request = ControllerRequest.Create(
                                new object[]
                                    {
                                        "closeEvent",
                                        closeEvent
                                    });
                            return Global.SceneManager.ShowDialog(SceneManager.Prefabs.ShopDialog, request, true);
                        }
                    },
                    null, true), this);
        }
    }
}
