/*
 * Drives a looping, snap-to-slot horizontal carousel of gacha banners and the purchase buttons for
 * the selected banner. InitializeGachaInfo fills the scroll content from
 * Global.GachaService.gachas, repeating the list until there are at least three banners. A delayed
 * InvokeScrollPosition then places the scrollbar and sets loadComplete, which Update waits for.
 * Update snaps the scrollbar to the nearest banner slot once touches end, then moves an end child
 * to the opposite end so the strip appears endless. OnSelectBanner stores the selected gacha and
 * hands it to GachaTopController. The click handlers pick a PayInfo from that gacha and open
 * confirm, shortage, shop or purchase dialogs, disabling the raycaster while a dialog is open.
 */
using UnityEngine;
using UnityEngine.UI;
using App;
using App.Controller;
using App.Controller.Gacha;
using App.Util;
using System.Linq;
using System.Collections;
using App.Model.Feature;
using Holoville.HOTween;
using System.Collections.Generic;

public class GachaPanelController : MonoBehaviour
{

	public enum GachaType
	{
		WEAPON,
		ARMOR,
		JOB,
	}
	public GachaPanelController.GachaType type;

	[SerializeField] private ScrollRect scrollRect;
	[SerializeField] private GachaTopController gachaTopController;
	[SerializeField] private GameObject contentRoot;
	[SerializeField] private GachaLotButtonPanelController lotButtonPanel;
	[SerializeField] private GachaLotButtonPanelController lotButtonPanelForJob;
	[SerializeField] private GachaLotButtonPanelController lotButtonPanelForSingle;
	[SerializeField] private GachaBannerController bannerPrefab;
	[SerializeField] private GraphicRaycaster raycaster;
	[SerializeField] private Transform indicatorParent;
	[SerializeField] private GameObject stepGachaDetailButton;
	[SerializeField] private GameObject gachaDetailButton;

	/// <summary>
	/// Number of passes InitializeGachaInfo made over the gacha list. Dividing contents.Count by it
	/// gives the number of distinct gachas: 4 banners over 2 passes means 2 indicator dots.
	/// </summary>
	private int indicatorLoop = 0;
	/// <summary>
	/// Selected gacha recorded when a single touch begins. Confirm dialogs are refused, or closed,
	/// if the selection has moved off it since.
	/// </summary>
	private Gacha touchGacha = null;

	private App.Model.Feature.Gacha gacha;
	public App.Model.Feature.Gacha GachaContent
	{
		get
		{
			return gacha;
		}
	}
	/// <summary>
	/// Snapshot of the service list taken at initialization, compared by GachasChanged.
	/// </summary>
	private App.Model.Feature.Gacha[] gachas;

	public GameObject ButtonSingle
	{
		get
		{
			return lotButtonPanelForSingle.single.GetComponentInChildren<Button>().gameObject;
		}
	}

	/// <summary>
	/// Banner controllers in creation order. Rotate reorders contentRoot's children but not this
	/// list, so indices here map to indicator dots.
	/// </summary>
	private List<GachaBannerController> contents = new List<GachaBannerController>();
	private float threshold = 10000;
	private bool isDragging = false;
	[SerializeField]
	private float tweenDuration = 0.3f;

	/// <summary>
	/// True while a HOTween snap is running; it blocks further snapping in Update and clicks
	/// through ClickEnabled.
	/// </summary>
	private bool tweening = false;
	/// <summary>
	/// Set by InvokeScrollPosition; Update does nothing until the first scroll placement is done.
	/// </summary>
	private bool loadComplete = false;

	private void Update()
	{
		if (contentRoot.transform.childCount == 0 || !loadComplete) return;

		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				touchGacha = this.gacha;
			}
		}

		// Snapping only starts once no finger is down, so a drag in progress is not overridden.
		if (Input.touchCount == 0 && !tweening)
		{
			// Snap either after a fling (nonzero velocity) or when the slot under the scrollbar
			// holds a gacha other than the selected one.
			if (scrollRect.velocity.sqrMagnitude > 0 || BannerIsChanged())
			{
				// Zeroing velocity stops ScrollRect inertia from moving the bar while it tweens.
				scrollRect.velocity = Vector2.zero;

				var currentValue = 0;
				var value = GetScrollbarValue(out currentValue);
				var content = contentRoot.transform.GetChild(currentValue);
				// currentValue is a child index of contentRoot, which Rotate reorders; IndexOf on
				// contents converts the child back to the creation-order index the indicator uses.
				content.gameObject.SendMessage("SelectedBanner", SendMessageOptions.DontRequireReceiver);

				UpdateIndicator(contents.IndexOf(content.gameObject.GetComponent<GachaBannerController>()));

				tweening = true;
				HOTween.To(scrollRect.horizontalScrollbar, tweenDuration, new TweenParms()
					.Prop("value", value)
					.Ease(EaseType.EaseInOutCubic)
					.OnComplete(() => {
						tweening = false;

						// After landing on the first or last child, the opposite end child is
						// moved over so another banner always exists beyond the selected one.
						if (currentValue == 0)
						{
							Rotate(true);
						}
						else if (currentValue == (contentRoot.transform.childCount - 1))
						{
							Rotate(false);
						}
					})
				);
			}
		}
	}

	/// <summary>
	/// Compares the gacha on the slot nearest the scrollbar value with the selected gacha; true
	/// means the selection no longer matches what is in view.
	/// </summary>
	private bool BannerIsChanged()
	{
		var currentValue = 0;
		var value = GetScrollbarValue(out currentValue);
		var content = contentRoot.transform.GetChild(currentValue);
		var banner = content.gameObject.GetComponent<GachaBannerController>();

		return banner.Gacha.id != gacha.id;
	}

	/// <summary>
	/// Walks slot positions 0, offset, 2*offset and so on while the next slot is closer to the
	/// scrollbar value, returning the nearest slot value and its child index in i. With 5 children
	/// (offset 0.25) and value 0.6, it moves from 0 to 0.25, then to 0.5, and stops because 0.75 is
	/// farther (0.15 against 0.1). It returns 0.5 with i = 2.
	/// </summary>
	private float GetScrollbarValue(out int i)
	{
		i = 0;

		var value = scrollRect.horizontalScrollbar.value;
		// Slots are spread evenly over the 0..1 scrollbar range, one per child, with the first
		// child at 0 and the last at 1.
		var offset = 1f / (contentRoot.transform.childCount - 1);
		float ret = 0;
		i = 0;
		for (i = 0; i < contentRoot.transform.childCount - 1; ++i)
		{
			if (Mathf.Abs(ret - value) > Mathf.Abs(ret + offset - value))
			{
				ret += offset;
			}
			else
			{
				break;
			}
		}
		return ret;
	}

	public bool isTweening
	{
		get
		{
			return tweening;
		}
	}

	public bool scrollRectEnabled {
		set {
			scrollRect.enabled = value;
		}
	}

	/// <summary>
	/// When the bar is within two slots of either end and nothing is touching or tweening, this
	/// rotates the strip. It then puts back the velocity read before the rotation so momentum
	/// carries on.
	/// </summary>
	private void CheckRotate()
	{
		var offset = 1f / (contentRoot.transform.childCount - 1);
		if (contentRoot.transform.childCount >= 3 && Input.touchCount == 0 && !tweening)
		{
			if (scrollRect.horizontalScrollbar.value > 1f - (offset * 2) || scrollRect.horizontalScrollbar.value < (offset * 2))
			{
				var velocity = scrollRect.velocity;
				AutoRotate();
				scrollRect.velocity = velocity;
			}
		}
	}

	/// <summary>
	/// Rotates toward whichever end the bar is nearer: below the middle, the last child moves to
	/// the front.
	/// </summary>
	public void AutoRotate()
	{
		Rotate(scrollRect.horizontalScrollbar.value < 0.5f);
	}

	/// <summary>
	/// Moves one child from one end to the other and shifts the scrollbar by one slot in the same
	/// direction, so the banner in view keeps its place on screen. With 5 children and value 0.25,
	/// forward makes the last child first and sets value 0.5, which is where the previously viewed
	/// banner now sits.
	/// </summary>
	public void Rotate(bool foward)
	{
		var offset = 1f / (contentRoot.transform.childCount - 1);
		if (foward)
		{
			var end = contentRoot.transform.childCount - 1;
			contentRoot.transform.GetChild(end).SetAsFirstSibling();
			scrollRect.horizontalScrollbar.value += offset;
		}
		else
		{
			contentRoot.transform.GetChild(0).SetAsLastSibling();
			scrollRect.horizontalScrollbar.value -= offset;
		}
	}

	/// <summary>
	/// Refreshes banners from the service's current gachas by id; a gacha repeated across passes
	/// updates all its copies, and ids with no banner are skipped. If the selected gacha is among
	/// them, it is replaced and reselected so the buttons and top view show the new data.
	/// </summary>
	public void ReloadGacha()
	{
		foreach (var responseGacha in Global.GachaService.gachas)
		{
			var items = contents.Where(a => a.Gacha.id == responseGacha.id).ToList();
			if (items.Count == 0) continue;

			foreach (var item in items) item.Initialize(this, responseGacha);

			if (responseGacha.id == this.gacha.id)
			{
				this.gacha = responseGacha;
				OnSelectBanner(responseGacha);
			}
		}
	}

	/// <summary>
	/// True when the service list differs from the snapshot in length or in the id at any position.
	/// Order matters, so the same ids reordered count as changed.
	/// </summary>
	public bool GachasChanged()
	{
		if (this.gachas.Length != Global.GachaService.gachas.Length)
		{
			return true;
		}
		else
		{
			for (int i = 0; i < this.gachas.Length; ++i)
			{
				var item = this.gachas[i];
				var item2 = Global.GachaService.gachas[i];
				if (item.id != item2.id)
				{
					return true;
				}
			}
			return false;
		}
	}

	private int gachaId = 0;
	/// <summary>
	/// With update true, existing banners and the selection are discarded first so the list is
	/// rebuilt from scratch. gachaId picks the banner to select and scroll to; when no banner has
	/// it, the first banner is selected and the bar stays at 0.
	/// </summary>
	public void InitializeGachaInfo(int gachaId = 0, bool update = false)
	{
		this.gachaId = gachaId;

		if (update)
		{
			contents.Clear();
			UnityUtil.ClearChild(contentRoot);
			this.gacha = null;
		}

		gachas = Global.GachaService.gachas;
		indicatorLoop = 0;
		// Repeats the whole list until there are at least three banners, so rotation always has a
		// spare at each end: 1 eligible gacha gives 3 banners after 3 passes. If nothing is
		// eligible, one pass adds nothing and the loop ends.
		do
		{
			foreach (var content in Global.GachaService.gachas)
			{
				// Start-dash gachas with no stock left get no banner.
				if (content.IsStartDashGacha && content.payInfo.stockAmount == 0) continue;

				AddContent(content);
			}
			indicatorLoop++;
		}
		while(contents.Count > 0 && contents.Count < 3);

		// With no banners there is no scroll placement and loadComplete stays false, so Update
		// stays idle.
		if (contents.Count == 0) return;

		// Scroll placement runs 0.3 s later through Invoke; until then loadComplete is false.
		Invoke("InvokeScrollPosition", 0.3f);

		InitializeIndicator();

		if (this.gacha == null)
		{
			var content = contents.Find(a => a.Gacha.id == this.gachaId);
			if (content != null)
			{
				content.SelectedBanner();
			}
			else
			{
				contents.First().SelectedBanner();
			}
		}
	}

	/// <summary>
	/// Places the bar at index * offset of the first banner with gachaId, or at 0 if none, and
	/// syncs the indicator. With 4 banners (offset 1/3), banner index 2 gives 0.667.
	/// </summary>
	private void InvokeScrollPosition()
	{
		var offset = 1f / (contentRoot.transform.childCount - 1);

		var content = contents.Find(a => a.Gacha.id == gachaId);
		var value = 0f;
		if (content != null)
		{
			var index = contents.IndexOf(content);
			value = offset * (index);

			UpdateIndicator(index);
		}
		scrollRect.horizontalScrollbar.value = value;
		scrollRect.velocity = Vector2.zero;

		// Within two slots of either end, the strip rotates once so there are banners on both
		// sides of the one in view.
		if (scrollRect.horizontalScrollbar.value > 1f - (offset * 2) || scrollRect.horizontalScrollbar.value < (offset * 2))
		{
			AutoRotate();
		}

		loadComplete = true;
	}

	/// <summary>
	/// Shows one dot per distinct gacha, hides the rest, then marks the first dot.
	/// </summary>
	private void InitializeIndicator()
	{
		var count = contents.Count / indicatorLoop;

		for (int i = 0; i < indicatorParent.childCount; ++i)
		{
			if (i < count)
			{
				indicatorParent.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				indicatorParent.GetChild(i).gameObject.SetActive(false);
			}
		}

		UpdateIndicator(0);
	}

	private void UpdateIndicator(int index)
	{
		var count = contents.Count / indicatorLoop;
		// Modulo maps a repeated banner to its gacha's dot: with 2 gachas and 4 banners, index 3
		// lights dot 1.
		index = index % count;
		for (int i = 0; i < indicatorParent.childCount; ++i)
		{
			indicatorParent.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}

		indicatorParent.GetChild(index).GetChild(0).gameObject.SetActive(true);
	}

	/// <summary>
	/// Instantiates a banner under contentRoot at unit scale, binds it to the gacha and appends it
	/// to contents. The bar resets to 0 on each addition.
	/// </summary>
	private void AddContent(App.Model.Feature.Gacha content)
	{
		var template = Object.Instantiate(bannerPrefab.gameObject) as GameObject;
		template.transform.SetParent(contentRoot.transform);
		template.transform.localScale = Vector3.one;

		var controller = template.GetComponent<GachaBannerController>();
		controller.Initialize(this, content);
		contents.Add(controller);

		scrollRect.horizontalScrollbar.value = 0f;
	}

	/// <summary>
	/// Stores the selection and shows exactly one of the three lot button panels: job or anima
	/// gachas use the job panel, weapon or armor gachas the regular one, and anything else the
	/// single panel. Only one of the two detail buttons is shown, depending on the step-up flag.
	/// </summary>
	public void OnSelectBanner(App.Model.Feature.Gacha gacha)
	{
		this.gacha = gacha;
		stepGachaDetailButton.SetActive(this.gacha.IsStepupGacha);
		gachaDetailButton.SetActive(!this.gacha.IsStepupGacha);

		if (gacha.IsJobGacha || gacha.IsAnimaGacha)
		{
			lotButtonPanel.gameObject.SetActive(false);
			lotButtonPanelForSingle.gameObject.SetActive(false);
			lotButtonPanelForJob.gameObject.SetActive(true);
			lotButtonPanelForJob.InitializeContents(this.gacha);
		}
		else if (gacha.IsWeaponGacha || gacha.IsArmorGacha)
		{
			lotButtonPanel.gameObject.SetActive(true);
			lotButtonPanelForSingle.gameObject.SetActive(false);
			lotButtonPanelForJob.gameObject.SetActive(false);
			lotButtonPanel.InitializeContents(this.gacha);
		}
		else
		{
			lotButtonPanel.gameObject.SetActive(false);
			lotButtonPanelForSingle.gameObject.SetActive(true);
			lotButtonPanelForJob.gameObject.SetActive(false);
			lotButtonPanelForSingle.InitializeContents(this.gacha);
		}

		gachaTopController.SetupGachaContents(this.gacha);
	}

	/// <summary>
	/// Uses the first PayInfo of the selected gacha, with no cost check or confirmation.
	/// </summary>
	public void OnClickTutorialGachaButton()
	{
		var top = Global.SceneManager.GetCurrentPanel() as GachaTopPanelController;
		var payInfo = this.gacha.payInfos[0];
		top.currentGacha = gacha;
		CoroutineWrapper.BeginCoroutine(top.OnClickGacha(payInfo));
	}

	/// <summary>
	/// Clicks are ignored while the carousel snaps or while the 3D view reports isRunningWait.
	/// </summary>
	private bool ClickEnabled
	{
		get
		{
			return !tweening && !gachaTopController.isRunningWait;
		}
	}

	/// <summary>
	/// Step-up gachas use the first non-pay_orb PayInfo; others use the first single-draw
	/// non-pay_orb one, and First throws InvalidOperationException when none matches. When stock is
	/// short, a ticket PayInfo does nothing and any other type shows the shortage dialog.
	/// </summary>
	public void OnClickStartGachaButton()
	{
		if (!ClickEnabled) return;

		var top = Global.SceneManager.GetCurrentPanel() as GachaTopPanelController;
		var payInfo = gacha.IsStepupGacha
			? gacha.payInfos.First(a => a.type != Gacha.PayType.pay_orb)
			: gacha.payInfos.First(a => a.count == 1 && a.type != Gacha.PayType.pay_orb);
		if (payInfo.needAmount > payInfo.stockAmount)
		{
			if (payInfo.type != Gacha.PayType.ticket)
			{
				ShowLessOrbDialog();
			}
		}
		else
		{
			ShowOrbGachaConfirmDialog(gacha.title, payInfo);
		}
	}

	/// <summary>
	/// Uses the PayInfo with count 11 and returns quietly if the gacha has none.
	/// </summary>
	public void OnClickStartSerialGachaButton()
	{
		if (!ClickEnabled) return;

		var payInfo = gacha.payInfos.FirstOrDefault(a => a.count == 11);
		if (payInfo == null)
		{
			return;
		}
	
		if (payInfo.needAmount > payInfo.stockAmount)
		{
			ShowLessOrbDialog();
		}
		else
		{
			ShowOrbGachaConfirmDialog(gacha.title, payInfo);
		}
	}

	/// <summary>
	/// Uses the first pay_orb PayInfo; if there is no such entry, nothing happens.
	/// </summary>
	public void OnClickStartPayGachaButton()
	{
		if (!ClickEnabled) return;

		var top = Global.SceneManager.GetCurrentPanel() as GachaTopPanelController;
		var payInfo = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.pay_orb);
		if (payInfo == null)
		{
			return;
		}
	
		if (payInfo.stockAmount < payInfo.needAmount)
		{
			ShowLessOrbDialog ();
		}
		else
		{
			ShowOrbGachaConfirmDialog(gacha.title, payInfo);
		}
	}

	/// <summary>
	/// A direct-purchase PayInfo goes through the store purchase confirm flow instead of the orb
	/// confirm dialog.
	/// </summary>
	public void OnClickDirectGachaButton()
	{
		if (!ClickEnabled) return;

		var payInfo = gacha.payInfos.FirstOrDefault(a => a.type == Gacha.PayType.direct);
		if (payInfo == null)
		{
			return;
		}

		CoroutineWrapper.BeginCoroutine(ShowPremiumBuyConfirmDialog(payInfo));
	}

	/// <summary>
	/// Blocks input on the top panel and waits for Purchase to finish loading products. It then
	/// shows the purchase confirm dialog and polls each frame until it closes, before restoring
	/// input and calling the panel's close handler.
	/// </summary>
	private IEnumerator ShowPremiumBuyConfirmDialog(PayInfo info)
	{
		var panel = Global.SceneManager.GetCurrentPanel() as GachaTopPanelController;
		var rayCaster = panel.GachaTopController.GetComponent<GraphicRaycaster>();
		rayCaster.enabled = false;

		App.Util.Purchase.LoadProductList();

		while(!App.Util.Purchase.isDone)
		{
			yield return 0;
		}

		var request = ControllerRequest.Create(new object[]{ "item", info.item, "isDirectPaymentItem", true });
		yield return CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.PremiumBuyConfirmDialog, request, true));

		while (Global.SceneManager.DialogIsActive(SceneManager.Prefabs.PremiumBuyConfirmDialog))
		{
			yield return 0;
		}
		rayCaster.enabled = true;

		panel.OnCloseShopDialogEvent();
	}

	/// <summary>
	/// Opens the gacha's feature page in a web view; nothing happens before a gacha is selected.
	/// </summary>
	public void OnClickOddsButton()
	{
		if (gacha != null)
		{
			var request = ControllerRequest.Create(new object[]{ "url" , "feature/index/" + gacha.id.ToString() });
			CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.WebViewDialog, request, true),
				this);
		}
	}

	/// <summary>
	/// Finds the child holding the selected gacha, searching from child 1, then steps one child
	/// left or right, selects it and tweens the bar one slot from the snapped value. Afterwards
	/// Rotate in the opposite direction moves an end child across so the strip keeps a banner past
	/// the new selection.
	/// </summary>
	public void OnClickRotateGachaBannerButton(bool next)
	{
		if (!ClickEnabled) return;

		var index = 1;
		for (; index < contentRoot.transform.childCount; ++index)
		{
			var content = contentRoot.transform.GetChild(index).gameObject.GetComponent<GachaBannerController>();
			if (content.Gacha.id == gacha.id) break;
		}
		if (next)
		{
			++index;
		}
		else
		{
			--index;
		}

		var offset = 1f / (contentRoot.transform.childCount - 1);

		var content2 = contentRoot.transform.GetChild(index);
		content2.gameObject.SendMessage("SelectedBanner", SendMessageOptions.DontRequireReceiver);
		UpdateIndicator(contents.IndexOf(content2.gameObject.GetComponent<GachaBannerController>()));
		tweening = true;
		int currentValue;
		var v = GetScrollbarValue(out currentValue);

		HOTween.To(scrollRect.horizontalScrollbar, 0.3f, new TweenParms()
			.Prop("value", v + (next ? offset : -offset))
			.Ease(EaseType.EaseInOutCubic)
			.OnComplete(() => {
				tweening = false;
				Rotate(!next);
			})
		);
	}

	public void OnClickStepGachaDetailButton()
	{
		if (gacha == null)
		{
			return;
		}
		var request = ControllerRequest.Create(new object[]{ "url" , "feature/index/" + gacha.id.ToString() });
		CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.WebViewDialog, request, true),
			this);
	}

	/// <summary>
	/// Refuses when the selection changed since the last touch began. The raycaster is fetched
	/// lazily from gachaTopController and disabled; the dialog's onClose re-enables it.
	/// </summary>
	public void ShowOrbGachaConfirmDialog(string title, PayInfo info)
	{
		if (touchGacha != null && touchGacha.id != this.gacha.id)
		{
			return;
		}

		if (raycaster == null)
		{
			raycaster = gachaTopController.GetComponent<GraphicRaycaster>();
		}
		raycaster.enabled = false;

		var currentPanel = Global.SceneManager.GetCurrentPanel();
		// The coroutine is tied to the current panel rather than to this component.
		CoroutineWrapper.BeginCoroutine(ShowOrbGachaConfirmDialogAsync(title, info), currentPanel);
	}

	/// <summary>
	/// Shows the confirm dialog and polls each frame. If the selection moves to another gacha while
	/// the dialog is open, it closes the dialog and stops.
	/// </summary>
	public IEnumerator ShowOrbGachaConfirmDialogAsync(string title, PayInfo info)
	{
		var request = CreateRequestForOrbGachaComfirmDialog(title, info);
		var currentPanel = Global.SceneManager.GetCurrentPanel();
		CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.OrbGachaConfirmDialog, request, true), currentPanel);

		while (Global.SceneManager.DialogIsActive(SceneManager.Prefabs.OrbGachaConfirmDialog))
		{
			if (touchGacha != null && touchGacha.id != this.gacha.id)
			{
				var dialog = Global.SceneManager.FindDialog(SceneManager.Prefabs.OrbGachaConfirmDialog);
				dialog.Close();
				yield break;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// onClose re-enables the raycaster; process hands the gacha and PayInfo to the top panel's
	/// OnClickGacha. Both closures read the gacha field when they run, not when they are built.
	/// </summary>
	private ControllerRequest CreateRequestForOrbGachaComfirmDialog(string title, PayInfo info)
	{
		var closeEvent = new System.Action(() => {
			if (raycaster == null)
			{
				raycaster = gachaTopController.GetComponent<GraphicRaycaster>();
			}
			raycaster.enabled = true;
		});
		var process = new System.Action(() => {
			var panel = Global.SceneManager.GetCurrentPanel() as GachaTopPanelController;
			panel.currentGacha = gacha;
			CoroutineWrapper.BeginCoroutine(panel.OnClickGacha(info));
		});
		return ControllerRequest.Create(
			new object[]{
				"process", process,
				"onClose", closeEvent,
				"payinfo", info,
				"ticketImage", gacha.ticketImage,
				"title", title,
			}
		);

	}

	/// <summary>
	/// Shortage dialog: the first callback opens the shop, while the second re-enables input and
	/// returns an empty enumerator only to satisfy the callback's IEnumerator return type. Input
	/// stays disabled while the shop flow runs.
	/// </summary>
	private void ShowLessOrbDialog()
	{
		if (raycaster == null)
		{
			raycaster = gachaTopController.GetComponent<GraphicRaycaster>();
		}
		raycaster.enabled = false;
		CoroutineWrapper.BeginCoroutine(
			SySingleton<ConfirmDialogManager>.Instance.ShowDialog(
				"gacha_noorb_error_title",
				"gacha_noorb_error",
				"OK",
				"Cancel",
				() => ShowShopDialog(),
				() => {
					raycaster.enabled = true;
					return new System.Collections.ArrayList().GetEnumerator();
				},
				true
			)
		, this);
	}


	/// <summary>
	/// Opens the shop with a close callback that refreshes the gacha list.
	/// </summary>
	public IEnumerator ShowShopDialog()
	{
		var closeEvent = new DialogController.OnCloseStart(OnCloseShopDialogEvent);
		var request = ControllerRequest.Create(new object[]{ "closeEvent", closeEvent });
		yield return CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.ShopDialog, request, true));
	}

	public void OnCloseShopDialogEvent()
	{
		CoroutineWrapper.BeginCoroutine(OnCloseShopDialog(), this);
	}

	/// <summary>
	/// Waits for the gacha list request to finish before restoring input and calling the top
	/// panel's handler.
	/// </summary>
	public IEnumerator OnCloseShopDialog()
	{
		yield return CoroutineWrapper.BeginCoroutine(Global.GachaService.RequestList(0), this);
		raycaster.enabled = true;
		var panel = Global.SceneManager.GetCurrentPanel() as GachaTopPanelController;
		panel.OnCloseShopDialogEvent();
	}
}
