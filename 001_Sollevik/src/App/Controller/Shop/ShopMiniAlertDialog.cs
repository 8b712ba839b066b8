using System;
using System.Collections;
using App.Util;
using App.View.Common;
using App.View.Common.Button;

namespace App.Controller.Shop
{
    /// <summary>
    /// A short notice of the shop with one button. Reads "TitleText", "ConfirmText",
    /// "YesButtonText" and "onOk"; without onOk the button closes the dialog.
    /// </summary>
    public class ShopMiniAlertDialog : DialogController
    {
        public TextView title;
        public TextView confirm;
        public ButtonBase yesButton;

        private Func<IEnumerator> onOk;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            title.text = request.Get<string>("TitleText");
            confirm.text = request.Get<string>("ConfirmText");
            yesButton.Text = request.Get<string>("YesButtonText");
            onOk = request.Get<Func<IEnumerator>>("onOk");
            yield break;
        }

        public void OnClickYesButton()
        {
            if (onOk == null)
            {
                Close();
                return;
            }
            CoroutineWrapper.BeginCoroutine(onOk(), this);
        }
    }
}
