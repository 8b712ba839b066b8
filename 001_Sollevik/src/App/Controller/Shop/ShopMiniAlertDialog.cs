using System;
using System.Collections;
using App.Util;
using App.View.Common;

namespace App.Controller.Shop
{
    /// <summary>
    /// A short notice of the shop with one button. Reads "TitleText", "ConfirmText",
    /// "YesButtonText" and "onOk", which the button runs.
    /// </summary>
    public class ShopMiniAlertDialog : DialogController
    {
        public TextView title;
        public TextView confirm;
        public TextView yesButtonText;

        private Func<IEnumerator> onOk;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            title.text = request.Get<string>("TitleText");
            confirm.text = request.Get<string>("ConfirmText");
            yesButtonText.text = request.Get<string>("YesButtonText");
            onOk = request.Get<Func<IEnumerator>>("onOk");
            yield break;
        }

        public void OnClickYesButton()
        {
            CoroutineWrapper.BeginCoroutine(onOk(), this);
        }
    }
}
