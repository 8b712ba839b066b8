/*
 * Area popup on the guild event map. OnClickGuildEventAreaPopup returns at once while another
 * dialog is active. Otherwise it shows itself, closes the top panel's side menu, and fills the
 * name, counts, level, contribution, boss preview, new icon, reward slots and remaining time. It
 * then stores the area and shows the fade. OnClickGuildEventArea hands the stored area to the top
 * panel's coroutine, so a popup must have been opened first. OnClickClose hides both the dialog
 * and the fade.
 */
using System;
using App.Controller;
using App.Controller.Guild;
using static App.Global;
using App.Model;
using App.Model.Feature;
using App.Model.Friend;
using App.Service;
using App.View.Common.Button;
using App.View.Guild;
using BattleServer.Shared.Logic;
using UnityEngine;
using UnityEngine.UI;

public class GuildEventChallengeConfirmDialogController : ControllerBase
{
	[SerializeField]
	private GameObject fade;

	[SerializeField]
	private GameObject iconNew;

	[SerializeField]
	private GameObject bossSpown;

	[SerializeField]
	private GameObject firstClaerText;

	[SerializeField]
	private ButtonBase button;

	[SerializeField]
	private GuildEventRewardListItem[] first_rewards;

	[SerializeField]
	private GuildEventRewardListItem[] boss_rewards;

	[SerializeField]
	private GuildEventTopPanelController topPanelController;

	[SerializeField]
	private Text challengeCount;

	[SerializeField]
	private GameObject remainTime;

	[SerializeField]
	private Text stageName;

	[SerializeField]
	private Text level;

	[SerializeField]
	private Text remainTimeText;

	[SerializeField]
	private Text contribution;

	[SerializeField]
	private GuildEventRaidBossView raidBossView;

	[SerializeField]
	private RawImage raidBossImg;

	private GuildEventArea area;

	public void OnClickClose()
	{
		fade.SetActive(false);
		base.gameObject.SetActive(false);
	}

	public void OnClickGuildEventAreaPopup(GuildEventArea area, bool isButton)
	{
		if (SceneManager.DialogIsActive())
		{
			return;
		}
		base.gameObject.SetActive(true);
		topPanelController.CloseSideMenu();
		stageName.text = area.name;
		challengeCount.text = string.Format(Localization.Get("GuildEventChallengeLabel"), area.challengeNum);
		level.text = string.Format(Localization.Get("GuildEventLevelLabel"), area.level);
		contribution.text = string.Format(Localization.Get("GuildEventContributionLabel"), area.point, area.contribution);
		bossSpown.SetActive(area.boss);
		if (area.boss)
		{
			RenderTexture texture = raidBossView.Initialize(area.bossId, 128, 128);
			raidBossImg.texture = texture;
		}
		iconNew.SetActive(area.isNew);
		// Shows one slot per first-clear reward. The first-clear caption is shown only if at least
		// one slot is used.
		int firstRewardCount = 0;
		for (int i = 0; i < first_rewards.Length; i++)
		{
			bool hasFirstReward = area.firstRewards != null && area.firstRewards.Length > i;
			first_rewards[i].gameObject.SetActive(hasFirstReward);
			if (hasFirstReward)
			{
				first_rewards[i].UpdateWidget(area.firstRewards[i]);
				firstRewardCount++;
			}
		}
		firstClaerText.SetActive(firstRewardCount > 0);
		// Regular boss rewards fill slots from index 0, and bossSlot counts how many were used.
		int bossSlot = 0;
		int bossSlotCount = boss_rewards.Length;
		for (int j = 0; j < bossSlotCount; j++)
		{
			bool hasBossReward = area.bossRewards != null && area.bossRewards.Length > j;
			boss_rewards[j].gameObject.SetActive(hasBossReward);
			if (hasBossReward)
			{
				boss_rewards[j].UpdateWidget(area.bossRewards[j]);
				boss_rewards[j].IsBonus = false;
				bossSlot++;
			}
		}
		// Bonus rewards fill the slots after the regular ones and are marked IsBonus. Example:
		// with 4 slots, 2 regular and 3 bonus rewards, slots 2 and 3 get bonus[0] and bonus[1],
		// and bonus[2] is not shown.
		for (int k = 0; k < bossSlotCount; k++)
		{
			if (bossSlot >= bossSlotCount)
			{
				continue;
			}
			bool hasBonusReward = area.bossBonusRewards != null && area.bossBonusRewards.Length > k;
			boss_rewards[bossSlot].gameObject.SetActive(hasBonusReward);
			if (hasBonusReward)
			{
				boss_rewards[bossSlot].UpdateWidget(area.bossBonusRewards[k]);
				boss_rewards[bossSlot].IsBonus = true;
			}
			bossSlot++;
		}
		double remainMinutes = area.RemainMinutes;
		// The remaining-time row is hidden only when RemainMinutes is exactly zero.
		remainTime.SetActive(remainMinutes != 0.0);
		// Above 60 minutes, hours and leftover minutes are shown, so 135.5 gives 2 and 15. Exactly
		// 60 uses the minutes format.
		if (remainMinutes > 60.0)
		{
			remainTimeText.text = string.Format(Localization.Get("GuildEventAreaRemainHour"), Math.Floor(remainMinutes / 60.0), Math.Floor(remainMinutes % 60.0));
		}
		else
		{
			remainTimeText.text = string.Format(Localization.Get("GuildEventAreaRemainMinites"), Math.Floor(remainMinutes));
		}
		// The enter button works only when the popup was opened from a button and the area is not
		// locked.
		if (isButton && area.status != GuildEventArea.AreaStatus.locked)
		{
			button.buttonEnabled = true;
		}
		else
		{
			button.buttonEnabled = false;
		}
		this.area = area;
		fade.SetActive(true);
	}

	public void OnClickGuildEventArea()
	{
		App.Util.CoroutineWrapper.BeginCoroutine(topPanelController.OnClickGuildEventArea(area), this);
	}
}
