using System;
using System.Collections;
using App.Model.Shop;
using App.View.Common;

namespace App.Controller.Shop
{
    /// <summary>
    /// Asks before a package is bought: shows its name and price. Reads "item" and "process"; OK
    /// closes and runs the process.
    /// </summary>
    public class OfferwallBuyConfirmDialog : DialogController
    {
        public TextView name;
        public TextView price;

        private Action process;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            var item = request.Get<ShopPremiumItem>("item");
            process = request.Get<Action>("process");
            name.text = item.name;
            price.text = item.price.ToString();
            yield break;
        }

        public void OnClickOkButton()
        {
            if (!closeDialogButton.buttonEnabled)
            {
                return;
            }
            Close(true);
            process();
        }
    }
}
