/*
 * Builds the same area reward layout as the challenge confirm popup, but runs as a coroutine
 * started with a ControllerRequest. It reads the area from FeatureService.guildEventArea instead
 * of taking it as an argument. It does not check for an active dialog, set a button state or store
 * the area. Because it ends in yield break with no earlier yield, all of its work happens on the
 * first step.
 */
using System;
using System.Collections;
using App.Controller;
using App.Controller.Guild;
using static App.Global;
using App.Model;
using App.Model.Feature;
using App.View.Common;
using App.View.Common.Button;
using App.View.Guild;
using BattleServer.Shared.Logic;
using UnityEngine;
using UnityEngine.UI;

public class GuildEventRewardDialogController : ControllerBase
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

	public IEnumerator OnClickDialog(ControllerRequest request)
	{
		GuildEventArea area = FeatureService.guildEventArea;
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
		// Shows one slot per first-clear reward, and the caption only if at least one is shown.
		int first_reward_num = 0;
		for (int i = 0; i < first_rewards.Length; i++)
		{
			bool isReward = area.firstRewards != null && area.firstRewards.Length > i;
			first_rewards[i].gameObject.SetActive(isReward);
			if (isReward)
			{
				first_rewards[i].UpdateWidget(area.firstRewards[i]);
				first_reward_num++;
			}
		}
		firstClaerText.SetActive(first_reward_num > 0);
		// Regular boss rewards take slots from 0, and bonus rewards take the slots after them,
		// marked IsBonus. With 3 slots, 1 regular and 1 bonus, slot 1 gets bonus[0] and slot 2 is
		// hidden.
		int count = 0;
		int max = boss_rewards.Length;
		for (int j = 0; j < max; j++)
		{
			bool isReward2 = area.bossRewards != null && area.bossRewards.Length > j;
			boss_rewards[j].gameObject.SetActive(isReward2);
			if (isReward2)
			{
				boss_rewards[j].UpdateWidget(area.bossRewards[j]);
				boss_rewards[j].IsBonus = false;
				count++;
			}
		}
		for (int k = 0; k < max; k++)
		{
			if (count >= max)
			{
				continue;
			}
			bool isReward3 = area.bossBonusRewards != null && area.bossBonusRewards.Length > k;
			boss_rewards[count].gameObject.SetActive(isReward3);
			if (isReward3)
			{
				boss_rewards[count].UpdateWidget(area.bossBonusRewards[k]);
				boss_rewards[count].IsBonus = true;
			}
			count++;
		}
		double remainMinuts = area.RemainMinutes;
		remainTime.SetActive(remainMinuts != 0.0);
		// Above 60 minutes the text shows hours and leftover minutes, so 75 gives 1 and 15.
		// Otherwise it shows whole minutes.
		if (remainMinuts > 60.0)
		{
			remainTimeText.text = string.Format(Localization.Get("GuildEventAreaRemainHour"), Math.Floor(remainMinuts / 60.0), Math.Floor(remainMinuts % 60.0));
		}
		else
		{
			remainTimeText.text = string.Format(Localization.Get("GuildEventAreaRemainMinites"), Math.Floor(remainMinuts));
		}
		fade.SetActive(true);
		yield break;
	}
}
