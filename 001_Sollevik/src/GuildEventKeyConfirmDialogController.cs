/*
 * Gate popup for a guild event stage. While another dialog is active it does nothing. Otherwise it
 * closes the side menu and fills the stage and area names, the key count, the three key images and
 * the door image. It enables confirm only when the stage can be opened for the area and the top
 * panel is not read-only. It then shows itself and stores the area and stage.
 * OnClickGuildEventOpenGate passes that stored pair to the top panel's RequestGuildEventOpenDate
 * coroutine.
 */
using App.Controller;
using App.Controller.Guild;
using static App.Global;
using App.Model;
using App.Model.Feature;
using App.Model.Friend;
using App.Service;
using App.View.Common;
using App.View.Common.Button;
using App.View.Guild;
using BattleServer.Shared.Logic;
using UnityEngine;
using UnityEngine.UI;

public class GuildEventKeyConfirmDialogController : ControllerBase
{
	[SerializeField]
	private GuildEventTopPanelController guildEventTopPanelController;

	[SerializeField]
	private GameObject fade;

	[SerializeField]
	private GameObject iconNew;

	[SerializeField]
	private GameObject bossSpown;

	[SerializeField]
	private GameObject challengeButton;

	[SerializeField]
	private ButtonBase confirmButton;

	[SerializeField]
	private Image_NGUI keyImg;

	[SerializeField]
	private Image_NGUI openKeyImg;

	[SerializeField]
	private Image_NGUI ngKeyImg;

	[SerializeField]
	private Image_NGUI iconDoor;

	[SerializeField]
	private Text stageName;

	[SerializeField]
	private Text areaName;

	[SerializeField]
	private Text keyNum;

	[SerializeField]
	private Text openButtonKeyLabel;

	[SerializeField]
	private Text ngButtonKeyLabel;

	private GuildEventArea area;

	private GuildEventStage stage;

	public void OnClickClose()
	{
		fade.SetActive(false);
		base.gameObject.SetActive(false);
	}

	public void OnClickGuildEventStagePopup(GuildEventArea area, GuildEventStage stage)
	{
		if (!SceneManager.DialogIsActive())
		{
			guildEventTopPanelController.CloseSideMenu();
			stageName.text = stage.name;
			areaName.text = area.name;
			keyNum.text = stage.keyNum.ToString();
			keyNum.text = string.Format(Localization.Get("GuildEventKeyNum"), stage.keyNum);
			keyImg.UpdateSprite(stage.keyResourceId);
			openKeyImg.UpdateSprite(stage.keyResourceId);
			ngKeyImg.UpdateSprite(stage.keyResourceId);
			// Both conditions must hold. The key count is written to the open label or the NG
			// label to match, and the other label keeps its earlier text.
			bool openable = stage.canOpen(area) && !guildEventTopPanelController.IsReadOnly();
			confirmButton.buttonEnabled = openable;
			if (openable)
			{
				openButtonKeyLabel.text = string.Format(Localization.Get("GuildEventKeyButtonNum"), stage.keyNum);
			}
			else
			{
				ngButtonKeyLabel.text = string.Format(Localization.Get("GuildEventKeyButtonNum"), stage.keyNum);
			}
			iconDoor.UpdateSprite(stage.resource_id);
			fade.SetActive(true);
			base.gameObject.SetActive(true);
			// Stored after the UI is filled, for OnClickGuildEventOpenGate to use.
			this.area = area;
			this.stage = stage;
		}
	}

	public void OnClickGuildEventOpenGate()
	{
		App.Util.CoroutineWrapper.BeginCoroutine(guildEventTopPanelController.RequestGuildEventOpenDate(area, stage), this);
	}
}
