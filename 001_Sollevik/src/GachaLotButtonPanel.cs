/*
 * Fills one gacha draw button from a PayInfo. InitializeContent writes the cost and the optional
 * rare-medal count. The other three initializers each set up their own extras first (paid-orb
 * balance and cooldown, ticket stock and icon, step reset time and lock) and then finish by
 * calling InitializeContent. Only payOrbAmount, rareMedalNum and ownMedalAmount are null-checked.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Model;
using App.Model.Master;
using App.Model.Feature;
using static App.Global;
using App.Service;

public class GachaLotButtonPanel : MonoBehaviour
{
    public Text costText;
    public Text payOrbAmount;
    public Text ownMedalAmount;
    public Text rareMedalNum;
    public Image_NGUI medalIcon;
    public Text nextTime;
    public Button lotButton;

    public void InitializeContent(PayInfo info)
    {
        // Direct purchases show price, and every other pay type shows needAmount.
        var amount = info.type == Gacha.PayType.direct ? info.price : info.needAmount;
        var mileageNum = info.mileage;
        this.costText.text = string.Format("{0}", amount);
        if (this.rareMedalNum != null)
        {
            // A zero or negative mileage hides the medal count's parent object.
            if (mileageNum > 0)
            {
                this.rareMedalNum.transform.parent.gameObject.SetActive(true);
                this.rareMedalNum.text = string.Format("×{0}", mileageNum);
            }
            else
            {
                this.rareMedalNum.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void InitializeContentToPayOrb(PayInfo info)
    {
        if (this.payOrbAmount != null)
        {
            this.payOrbAmount.text = string.Format(Localization.Get("gacha_payorb_amount"), App.Global.UserService.OwnUser.privacyData.pay_orb);
        }
  
        // With draws left, the button works and the wait time is hidden. At zero or below, the
        // button is disabled and shows the time left until nextDate.
        if (info.remainCount > 0)
        {
            this.lotButton.enabled = true;
            this.nextTime.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.lotButton.enabled = false;
            this.nextTime.transform.parent.gameObject.SetActive(true);

            var span = info.nextDate - HttpClient.ServerTimeNow;
            // Above one hour, the wait shows truncated whole hours, so 2h50m gives 2. Otherwise it
            // shows whole minutes, so 45m30s gives 45 and exactly one hour gives 60.
            if (span.TotalHours > 1)
            {
                this.nextTime.text = string.Format(Localization.Get("PayOrbGachaOpenPeriodHour"), (int)span.TotalHours);
            }
            else
            {
                this.nextTime.text = string.Format(Localization.Get("PayOrbGachaOpenPeriodMinute"), (int)span.TotalMinutes);
            }
        }

        this.InitializeContent(info);
    }

    public void InitializeContentToTicket(PayInfo info, string ticketImage)
    {
        if (this.ownMedalAmount == null)
        {
            // Falls back to the first Text found on this object or its children.
            this.ownMedalAmount = this.GetComponentInChildren<Text>();
        }
        this.ownMedalAmount.text = string.Format(Localization.Get("RemainTicketCount"), info.stockAmount);

        this.medalIcon.atlas = new Item().GetAtlas(ticketImage);
        this.medalIcon.UpdateSprite(ticketImage);
        this.medalIcon.MakePixelPerfect();

        this.InitializeContent(info);
    }

    public void InitializeContentToStep(PayInfo info)
    {
        var span = info.nextDate - HttpClient.ServerTimeNow;
        if (span.TotalHours > 1)
        {
            this.nextTime.text = string.Format(Localization.Get("StepupGachaResetHour"), (int)span.TotalHours);
        }
        else
        {
            this.nextTime.text = string.Format(Localization.Get("StepupGachaResetMinute"), (int)span.TotalMinutes);
        }

        var parent = this.nextTime.transform.parent;
        parent.gameObject.SetActive(true);

        // The reset time is always shown. Only the button state, the ButtonMask child and the
        // parent's position depend on remainCount.
        if (info.remainCount > 0)
        {
            this.lotButton.enabled = true;
            parent.Find("ButtonMask").gameObject.SetActive(false);

            // The parent moves up to y 100 when the button is usable and back to y 0 when it is
            // locked.
            parent.localPosition = new Vector3(0, 100);
        }
        else
        {
            this.lotButton.enabled = false;
            parent.Find("ButtonMask").gameObject.SetActive(true);

            parent.localPosition = new Vector3(0, 0);
        }

        this.InitializeContent(info);
    }
}
