/*
 * Hosts the gacha screen: the avatar, the 3D preview, the header and the banner carousel in
 * GachaPanelController. Initialize sets up the avatar before building the carousel and header.
 * GachaPanelController.OnSelectBanner calls SetupGachaContents, which passes the chosen contents
 * to the 3D controller only when they differ. ResumeGachaTop rebuilds the carousel if the service
 * list changed, then redraws the 3D view.
 */
using UnityEngine;
using UnityEngine.UI;
using App;
using App.Controller;
using App.Controller.Gacha;
using App.Util;
using App.Model;
using App.View.Actor;
using App.View.Common;
using App.Model.Feature;
using System;
using App.Controller.Mypage;

public class GachaTopController : MonoBehaviour
{

	[SerializeField] private HeaderController headerPrefab;
	[SerializeField] private App.View.Common.Avatar avatar;
	[SerializeField] private AvatarRenderTexture avatarView;
	[SerializeField] private Gacha3DController gacha3DController;
	private HeaderController header;
	[SerializeField] private GachaPanelController gachaPanelController;
	[SerializeField] private GameObject buttonBack;
	public GameObject ButtonBack {
		get {
			return buttonBack;
		}
	}

	public GachaPanelController GachaPanelController
	{
		get
		{
			return gachaPanelController;
		}
	}

	private GachaContents currentContents;
	public bool isRunningWait {
		get {
			return gacha3DController.isRunningWait;
		}
	}
	public bool isTweening {
		get {
			return gachaPanelController.isTweening;
		}
	}

	/// <summary>
	/// Gacha last passed to SetupGachaContents; ResumeGachaTop reuses it.
	/// </summary>
	private Gacha currentGacha;
	public GachaContents CurrentContents
	{
		get
		{
			return currentContents;
		}
		// Assigning the same reference is ignored, so the 3D view is not rebuilt. The setter reads
		// currentGacha, which SetupGachaContents assigns first.
		set
		{
			if (value == currentContents) return;

			currentContents = value;
			gacha3DController.InitializeGacha(currentGacha, currentContents, avatar);
		}
	}


	public void Initialize(int gachaId = 0)
	{
		avatarView.SetAvatarToGacha(Global.UserService.OwnUser.status);
		avatar = avatarView.avatar;

		gachaPanelController.InitializeGachaInfo(gachaId);

		InitializeHeaderObject();
	}

	/// <summary>
	/// Weapon, armor and anima gachas take the first entry of their own array. Any other type takes
	/// the first weapon entry when there is one, else the first guard entry; an empty array throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void SetupGachaContents(Gacha gacha)
	{
		currentGacha = gacha;
		if (currentGacha.IsWeaponGacha)
		{
			CurrentContents = currentGacha.weapon[0];
		}
		else if (currentGacha.IsArmorGacha)
		{
			CurrentContents = currentGacha.guard[0];
		}
		else if (currentGacha.IsAnimaGacha)
		{
			CurrentContents = currentGacha.anima[0];
		}
		else if (currentGacha.weapon != null && currentGacha.weapon.Length > 0)
		{
			CurrentContents = currentGacha.weapon[0];
		}
		else
		{
			CurrentContents = currentGacha.guard[0];
		}
	}

	/// <summary>
	/// If an avatar was loaded, creates an AvatarCache entry for the own user's status, stamped
	/// with the current time.
	/// </summary>
	public void Unload()
	{
		if (avatarView.avatar != null)
		{
			SySingleton<AvatarCache>.Instance.Create(Global.UserService.OwnUser.status, false, DateTime.Now);
		}
	}

	/// <summary>
	/// The header becomes a child of this object, drawn last among its siblings, with job status
	/// hidden.
	/// </summary>
	private void InitializeHeaderObject()
	{
		header = UnityEngine.Object.Instantiate(headerPrefab) as HeaderController;
		header.transform.SetParent(transform);
		header.transform.localPosition = Vector3.zero;
		header.transform.localScale = Vector3.one;
		header.GetComponent<RectTransform>().sizeDelta = Vector2.one;
		header.transform.SetAsLastSibling();

		header.HideJobStatus();
	}

	public void UpdateHeader()
	{
		header.InitializeUser();
	}

	/// <summary>
	/// Rebuilds only when GachasChanged reports a difference; the 3D view is reinitialized either
	/// way.
	/// </summary>
	public void ResumeGachaTop()
	{
		gameObject.SetActive(true);
		if (gachaPanelController.GachasChanged())
		{
			gachaPanelController.InitializeGachaInfo(0, true);
			gachaPanelController.ReloadGacha();
		}
		gacha3DController.InitializeGacha(currentGacha, currentContents, avatar);
	}

	public void OnClickTutorialGacha()
	{
		gachaPanelController.OnClickTutorialGachaButton();
	}

	public void ToggleEquip()
	{
		gacha3DController.OnClickChangeEquipButton();
	}

	/// <summary>
	/// Opens the web page only when no web view dialog is active.
	/// </summary>
	public void ShowWebviewTokusho()
	{
		var currentDialog = Global.SceneManager.FindDialog(SceneManager.Prefabs.WebViewDialog);
		if (currentDialog == null || ! currentDialog.gameObject.activeSelf)
		{
			var request = App.Controller.ControllerRequest.Create(new object[]{ "url" , "law/tokusho" });
			CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.WebViewDialog, request, true),
				this);
		}
	}


	public void OnClickShopButton()
	{
		CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.ShopDialog, null, true), this);
	}

	public void OnClickMileageShopButton()
	{
		if (Global.SceneManager.CurrentDialog == null)
		{
			CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.MileageShopDialog, null, true), this);
		}
	}

	public void OnClickBackButton()
	{
		CoroutineWrapper.BeginCoroutine(Global.SceneManager.LoadPanel(SceneManager.Panel.QuestTopPanel));
	}
}
