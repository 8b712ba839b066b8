/*
 * Chooses and fills the draw buttons for a selected gacha. InitializeContents branches on the
 * gacha kind, picks PayInfo entries from payInfos by pay type and count, and hands them to
 * InitializeInfo. InitializeInfo hides every button panel, then shows at most one single-draw
 * panel plus an optional 11-draw panel. Title sprites are swapped afterwards. Each
 * GachaLotButtonPanel handles its own text and state.
 */
using System.Linq;
using UnityEngine;
using App.Model.Feature;
using App.Service;

public class GachaLotButtonPanelController : MonoBehaviour
{
    public GachaLotButtonPanel limited, single, medal, eleven, elevenMedal, direct, step;
    public Image_NGUI medalButtonTitle;
    public Image_NGUI directButtonTitle;
    public Image_NGUI singleButtonTitle;
    public Image_NGUI singleButtonStepNum;

    public GameObject[] confirmRare4Icon;
    public GameObject[] stepCountLabels;

    /// <summary>
    /// Shows only the stepCountLabels object named label_{count}. It then sets the step sprite with
    /// num zero-padded to two digits, so num 3 gives gacha_step_03 and num 12 gives gacha_step_12.
    /// </summary>
    private void SetStepButtonTitle(int num, int count)
    {
        foreach (var item in stepCountLabels)
        {
            item.SetActive(item.name == string.Format("label_{0}", count));
        }

        singleButtonStepNum.UpdateSprite(string.Format("gacha_step_{0}", num.ToString("00")));
        singleButtonStepNum.MakePixelPerfect();
    }

    /// <summary>
    /// Applies one sprite name to each selected title image, and by default all three change.
    /// </summary>
    private void SetButtonTitle(string title, bool singleChange = true, bool medalChange = true, bool directChange = true)
    {
        if (singleChange)
        {
            singleButtonTitle.UpdateSprite(title);
            singleButtonTitle.MakePixelPerfect();            
        }
        
        if (medalChange)
        {
            medalButtonTitle.UpdateSprite(title);
            medalButtonTitle.MakePixelPerfect();
        }

        if (directChange)
        {
            directButtonTitle.UpdateSprite(title);
            directButtonTitle.MakePixelPerfect();
        }
    }

    public void InitializeContents(Gacha gacha)
    {
        // Reset here so that a limited panel shown for an earlier weapon or armor gacha does not
        // stay visible for another kind.
        this.limited.gameObject.SetActive(false);

        // The checks run in this order, so a gacha flagged as several kinds takes the first match.
        // Direct gachas get the detail title, except that in the final branch a start-dash gacha
        // gets gacha_f_start first.
        if (gacha.IsWeaponGacha)
        {
            this.InitializeWeaponOrArmor(gacha);
            this.SetButtonTitle(gacha.IsDirectGacha ? "gacha_label_detail" : "gacha_label_weapon");
        }
        else if (gacha.IsArmorGacha)
        {
            this.InitializeWeaponOrArmor(gacha);
            this.SetButtonTitle(gacha.IsDirectGacha ? "gacha_label_detail" : "gacha_label_armor");
        }
        else if (gacha.IsAnimaGacha)
        {
            this.InitializeJob(gacha);
            this.SetButtonTitle(gacha.IsDirectGacha ? "gacha_label_detail" : "gacha_label_collabo");
        }
        else if (gacha.IsJobGacha)
        {
            this.InitializeJob(gacha);
            this.SetButtonTitle(gacha.IsDirectGacha ? "gacha_label_detail" : "gacha_label_job");
        }
        else if (gacha.IsStepupGacha)
        {
            this.InitializeToStep(gacha);
            this.SetStepButtonTitle(gacha.payInfo.step, gacha.payInfo.count);
        }
        else
        {
            this.InitializeToSingle(gacha);
            this.SetButtonTitle(gacha.IsStartDashGacha ? "gacha_f_start" : (gacha.IsDirectGacha ? "gacha_label_detail" : "gacha_label_weapon"));
        }
    }

    private void InitializeWeaponOrArmor(Gacha gacha)
    {
        // FirstOrDefault yields the first match, or null when there is none. The 11-draw entry is
        // matched by count alone, whatever its pay type.
        var orbInfo = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.direct);
        var orbPayInfo = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.pay_orb);
        var orb = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.orb && a.count == 1);
        var medal = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.ticket && a.count == 1);
        var orb10 = gacha.payInfos.FirstOrDefault(a => a.count == 11);

        if (this.confirmRare4Icon.Length > 0)
        {
            // Every confirm icon shows only when decision_rarity is above zero.
            foreach (var item in this.confirmRare4Icon)
            {
                item.SetActive(gacha.decision_rarity > 0);
            }
        }

        // Only weapon and armor gachas set the limited panel; other kinds keep it hidden.
        if (orbPayInfo == null)
        {
            this.limited.gameObject.SetActive(false);
        }
        else
        {
            this.limited.InitializeContentToPayOrb(orbPayInfo);
            this.limited.gameObject.SetActive(true);
        }
        
        this.InitializeInfo(gacha, orb, medal, orb10, orbInfo);
    }

    /// <summary>
    /// Same as the weapon and armor setup but without the paid-orb lookup, so the limited panel
    /// stays hidden as InitializeContents left it.
    /// </summary>
    private void InitializeJob(Gacha gacha)
    {
        var orbInfo = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.direct);
        var orb = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.orb && a.count == 1);
        var medal = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.ticket && a.count == 1);
        var orb10 = gacha.payInfos.FirstOrDefault(a => a.count == 11);

        if (this.confirmRare4Icon.Length > 0)
        {
            foreach (var item in this.confirmRare4Icon)
            {
                item.SetActive(gacha.decision_rarity > 0);
            }    
        }

        this.InitializeInfo(gacha, orb, medal, orb10, orbInfo);
    }

    /// <summary>
    /// The single slot takes the first non-null of ticket, orb, step and direct, in that order. For
    /// example, a gacha with both an orb and a ticket single-draw entry shows only the ticket
    /// button.
    /// </summary>
    private void InitializeInfo(Gacha gacha, PayInfo singleInfo, PayInfo ticketInfo, PayInfo elevenInfo = null, PayInfo directInfo = null, PayInfo stepInfo = null)
    {
        if (this.step != null)
        {
            // step is null-checked here, but the step branch below uses it directly, so step-up
            // gachas need it assigned.
            this.step.gameObject.SetActive(false);    
        }
        
        this.single.gameObject.SetActive(false);
        this.medal.gameObject.SetActive(false);
        this.eleven.gameObject.SetActive(false);
        this.elevenMedal.gameObject.SetActive(false);
        this.direct.gameObject.SetActive(false);

        if (ticketInfo != null)
        {
            this.medal.gameObject.SetActive(true);
            this.medal.InitializeContentToTicket(ticketInfo, gacha.ticketImage);
        }
        else if (singleInfo != null)
        {
            this.single.gameObject.SetActive(true);
            this.single.InitializeContent(singleInfo);
        }
        else if (stepInfo != null)
        {
            this.step.gameObject.SetActive(true);
            this.step.InitializeContentToStep(stepInfo);
        }
        else if (directInfo != null)
        {
            this.direct.gameObject.SetActive(true);
            this.direct.InitializeContent(directInfo);
        }

        // Without an 11-draw entry, only the single slot is set.
        if (elevenInfo == null) return;

        // 11連の選択肢を表示するパネルを、支払い方法によって切り替え
        if (elevenInfo.type == Gacha.PayType.orb)
        {
            this.eleven.gameObject.SetActive(true);
            this.eleven.InitializeContent(elevenInfo);
        }
        else
        {
            this.elevenMedal.gameObject.SetActive(true);
            this.elevenMedal.InitializeContentToTicket(elevenInfo, gacha.ticketImage);
        }
    }

    /// <summary>
    /// Regular gachas pass null for the 11-draw entry, so no 11-draw panel appears.
    /// </summary>
    private void InitializeToSingle(Gacha gacha)
    {
        var orb1Info = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.direct);
        var orb1 = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.orb && a.count == 1);
        var medal1 = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.ticket && a.count == 1);

        this.InitializeInfo(gacha, orb1, medal1, null, orb1Info);
    }

    private void InitializeToStep(Gacha gacha)
    {
        // Takes the first orb entry of any count and passes it only as stepInfo, so the step panel
        // is the one visible button.
        var info = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.orb);

        this.InitializeInfo(gacha, null, null, null, null, info);
    }
}
