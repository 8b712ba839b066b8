using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using App.Controller;

namespace App.Util {
	public class SceneManager
	{

		// Panelのアセット名/FileIDを変更してはならない
		public enum Panel {
			QuestTopPanel,
			GachaTopPanel,
			QuestLobbyPanel,
			QuestProcessPanel,
			CharaMakeTopPanel,
			TopPanel,
			EventPanel,
			GuildEventTopPanel,
			LabyrinthTopPanel,
		}
		public class PanelSetting {
			public Panel panel;
			public string sceneName;
			public App.View.Common.Animation.Indicator.Type indicator;
			public PanelSetting(Panel panel, string sceneName, App.View.Common.Animation.Indicator.Type indicator) {
				this.panel = panel;
				this.sceneName = sceneName;
				this.indicator = indicator;
			}
		}

		private List<PanelSetting> panelSettings;

		public SceneManager() {
			panelSettings = new List<PanelSetting>();
			panelSettings.Add(new PanelSetting(Panel.TopPanel, "Top", App.View.Common.Animation.Indicator.Type.Transition));
			panelSettings.Add(new PanelSetting(Panel.QuestTopPanel, "Main", App.View.Common.Animation.Indicator.Type.Transition));
			panelSettings.Add(new PanelSetting(Panel.EventPanel, "Event", App.View.Common.Animation.Indicator.Type.Transition));
			panelSettings.Add(new PanelSetting(Panel.GachaTopPanel, "Gacha", App.View.Common.Animation.Indicator.Type.Transition));
			panelSettings.Add(new PanelSetting(Panel.QuestLobbyPanel, "QuestLobby", App.View.Common.Animation.Indicator.Type.Transition));
			panelSettings.Add(new PanelSetting(Panel.QuestProcessPanel, "QuestProcess", App.View.Common.Animation.Indicator.Type.TipsBattle));
			panelSettings.Add(new PanelSetting(Panel.CharaMakeTopPanel, "CharaMake", App.View.Common.Animation.Indicator.Type.Transition));
			panelSettings.Add(new PanelSetting(Panel.GuildEventTopPanel, "GuildEvent", App.View.Common.Animation.Indicator.Type.Transition));
			panelSettings.Add(new PanelSetting(Panel.LabyrinthTopPanel, "Labyrinth", App.View.Common.Animation.Indicator.Type.Transition));
		}
		
		// Dialogのアセット名/FileIDを変更してはならない
		public enum Prefabs {
			ChatDialog,
			ShopDialog,
			HomeBoxDialog,
			HomeBoxReleaseConfirmDialog,
			HomeBoxReleaseResultDialog,
			StatusOtherDialog,
			OrbConfirmDialog,
			BuyOrbConfirmDialog,
			AddCommandSlotDialog,
			ConfirmDialog,
			MiniAlertDialog,
			MiniConfirmDialog,
			MiniDangerConfirmDialog,
			ShopMiniAlertDialog,
			BattleEffectCutConfirmDialog,
			WebViewDialog,
			WorldMapDialog,
			PresentBoxDialog,
			MissionLetterDialog,
			OptionDialog,
			CacheClearDialog,
			FriendDialog,
			FootPrintDialog,
			LoginBonusDialog,
			LoginBonusConfirmDialog,
			LoginBonusResultDialog,
			VIPBonusDialog,
			InvitePartyMemberDialog,
			TransferDialog,
			BattleCommandDialog,
			EquipmentDialog,
			EquipDetail,
			StatusDetailsDialog,
			EquipmentEnhanceDialog,
			EquipmentEvolveDialog,
			EquipmentEvolveListDialog,
			EquipmentSellDialog,
			EquipmentPackageSale,
			EquipmentSet,
			EquipmentSynthesizeDialog,
			EquipmentSynthesizeConfirmDialog,
			EquipmentSynthesizeSelectDialog,
			EquipmentSynthesizeCompleteDialog,
			EquipmentPackageSynthesizeDialog,
			JobChangeDialog,
			StatusSummaryDialog,
			SkillLearnDialog,
			SkillResetConfirmDialog,
			StageSelectDialog,
			HelperListDialog,
			Ticker,
			LeaderChangeDialog,
			GachaResultDialog,
			PlayerInfoDialog,
			AdventureMapDialog,
			RuneMount,
			RuneCreateDialog,
			RuneAnalyzeDialog,
			RuneSellDialog,
			EquipRuneListDialog,
			CreateGroupChatDialog,
			GroupChatSettingDialog,
			ChangeGroupChatNameDialog,
			SortFilterDialog,
			ItemListDialog,
			ItemSellDialog,
			ItemExchangeDialog,
			InviteGroupChatDialog,
			GroupChatMemberDialog,
			ExpansionDialog,
			SelectGroupChatDialog,
			OptionProfileDialog,
			OptionSoundDialog,
			OptionTalkDialog,
			OptionSuccessionDialog,
			OptionNoticeDialog,
			OptionDownloadDialog,
			OptionExpansionDialog,
			OptionPoseDialog,
			FirstClearRewardDialog,
			EventConfirmDialog,
			MatchingCancelDialog,
			MatchingFailedDialog,
			OrbGachaConfirmDialog,
			CharaMakeConfirmDialog,
			HelperReportDialog,
			CharaLevelUpDialog,
			LevelLimitedDialog,
			ReportUserDialog,
			SalonDialog,
			StainDialog,
			ConfirmColorChangeDialog,
			SnsCameraDialog,
			OfferwallDialog,
			OfferwallBuyConfirmDialog,
			LessItemDialog,
			OrganizeGuildDialog,
			InitializeGuildInfoDialog,
			SearchGuildDialog,
			RecommendedGuildDialog,
			AdventureEntranceDialog,
			FriendEntranceDialog,
			PropertyEntranceDialog,
			GuildEntranceDialog,
			GuildMemberDialog,
			GuildRequestDialog,
			GuildTopDialog,
			GuildOtherUserTopDialog,
			GuildOwnMemberDialog,
			GuildOptionDialog,
			GuildTransferDialog,
			GuildFireDialog,
			GuildSubLeaderDialog,
			GuildNameChangeDialog,
			GuildInviteRequestDialog,
			GuildSettingErrorDialog,
			GuildAchievementListDialog,
			UpdateGuildInfoDialog,
			QuestEntranceDialog,
			MultiPlayEntranceDialog,
			FriendInviteDialog,
			GPSMatchingDialog,
			MileageShopDialog,
			PremiumBuyConfirmDialog,
			AgeVerificationDialog,
			SupportDialog,
			StageInfoDialog,
		}

		private GameObject dialogBackground;
		
		private bool _dialogLoading = false;
		public bool dialogLoading {
			get {
				return GetDialogLoadingStatusNoDoubleRequest() || DoubleWindowRequest;
			}
		}

		public bool DoubleWindowRequest= false;
		/// <summary>
		/// ※連打対策で取得した値には２重リクエスト時の時間が含まれています。
		/// </summary>
		public bool GetDialogLoadingStatusNoDoubleRequest(){
			return _dialogLoading || dialogAnimationing;
		}
		
		/// <summary>
		/// ダイアログのアニメーション中判定のみを行います。
		/// 「ダイアログ開いたが特定のボタンを押すまでは外側の連打制御を行いつつ、内部のボタン押下は許可する」
		/// という要件のための仕組み。
		/// 通常のアニメーション中判定はdialogLoadingを使用してください。
		/// </summary>
		private bool dialogAnimationing {
			get{
				DialogController dialog = CurrentDialog;
				var dialogAnimation = (dialog == null || dialog.controllerAnimation == null) ? null : dialog.controllerAnimation as App.View.Animation.DialogAnimation;
				if(dialogAnimation != null && dialogAnimation.startAnimationing){
					return true;
				}
				return false;
			}
		}

		private List<DialogController> currentDialogs = new List<DialogController>();
		public DialogController CurrentDialog {
			get {
				if (currentDialogs == null) return null; 
				return currentDialogs.FindLast(a=>a != null && a.gameObject != null && a.gameObject.GetActive());
			}
		}
		public DialogController BeforeDialog {
			get {
				if (currentDialogs == null) return null; 
				return currentDialogs.FindLast(a=>a != null && a.gameObject != null && a.gameObject.GetActive() && a != CurrentDialog);
			}
		}
		private Stack<int> backgroundDepthStack = new Stack<int>();
		
		public GameObject DialogBackground {
			get {
				if (dialogBackground == null) {
					dialogBackground = Resources.Load("Prefabs/DialogBackground") as GameObject;
					dialogBackground = GameObject.Instantiate(dialogBackground) as GameObject;
					GameObject.DontDestroyOnLoad(dialogBackground);
				}
				return dialogBackground;
			}
		}

		public System.Collections.IEnumerator ShowDialog(Prefabs prefab, App.Controller.ControllerRequest request = null, bool useBackground = true){
			var instance = InstantiatePrefab(prefab, null, false);
			LoadDialog ( instance.GetComponent<DialogController>(), request, useBackground);
			yield return instance;
		}

		public System.Collections.IEnumerator ShowAndWaitDialog(Prefabs prefab, App.Controller.ControllerRequest request = null, bool useBackground = true){
			var instance = InstantiatePrefab(prefab, null, false);
			yield return CoroutineWrapper.BeginCoroutine( LoadAndWaitDialog( instance.GetComponent<DialogController>(), request, useBackground) );
		}
		public GameObject InstantiatePrefab(Prefabs prefab, GameObject parent = null, bool changeLayer = false){
			var prefabName = prefab.ToString();
			if(parent == null){
				if(currentScene == null){
					BattleServer.Shared.UnityWrap.DebugWrap.LogError("currentScene is null");
				}
				parent = currentScene.gameObject;
			}
			var instance = GameObjectCacher.Instance.GetObject(parent, LoadPrefab(prefabName), changeLayer, true, false);
			return instance;
		}

		private GameObject LoadPrefab(string prefabName){
			var prefab = GameObjectCacher.Instance.FindPrefab(prefabName);
			if(prefab == null){
				prefab = Resources.Load(string.Format("Prefabs/{0}", prefabName)) as GameObject;
			}
			return prefab;
		}

		public void LoadDialog(DialogController controller, App.Controller.ControllerRequest request = null, bool useBackground = true) {
			CoroutineWrapper.BeginCoroutine(CallLoadDialog(controller, request, useBackground));
		}

		public System.Collections.IEnumerator LoadAndWaitDialog(DialogController controller, App.Controller.ControllerRequest request = null, bool useBackground = true) {
			yield return CoroutineWrapper.BeginCoroutine(CallLoadDialog(controller, request, useBackground));
		}

		public bool DialogIsActive() {
			var ticker = Prefabs.Ticker.ToString() + "(Clone)";
			return currentDialogs.Find(a=>a!= null && a.name != ticker && a.gameObject.activeSelf) != null;
		}
		public bool DialogIsActive(Prefabs prefab) {
			var dialog = FindDialog(prefab);
			return dialog != null && dialog.gameObject.activeSelf;
		}
		public DialogController FindDialog(Prefabs prefab) {
			var prefabName = prefab.ToString();
			return currentDialogs.Find(a=>a!= null && (a.name == prefabName || a.name == prefabName+"(Clone)"));
		}
		
		
		public int GetMinDepth(){
			var depth = int.MaxValue;
			if(currentPanel != null){
				var panels = currentPanel.GetComponentsInChildren<UIPanel>();
				foreach(var p in panels){
					if(depth > p.depth){
						depth = p.depth;
					}
				}
			}
			
			foreach(var controller in currentDialogs){
				if(controller == null){
					continue;
				}
				if(controller.gameObject.activeSelf == false){
					continue;
				}
				foreach(var p in controller.panels){
					if(depth > p.depth){
						depth = p.depth;
					}
				}
			}
			return depth;
		}
		
		public int GetMaxDepth(){
			int depth = 0;
			if(currentPanel != null){
				var panels = currentPanel.GetComponentsInChildren<UIPanel>();
				foreach(var p in panels){
					if(depth < p.depth){
						depth = p.depth;
					}
				}
			}
			
			foreach(var controller in currentDialogs){
				if(controller == null){
					continue;
				}
				if(controller.gameObject.activeSelf == false){
					continue;
				}
				foreach(var panel in controller.panels){
					if(depth < panel.depth){
						depth = panel.depth;
					}
				}
			}
			return depth;
		}
		
		protected System.Collections.IEnumerator CallLoadDialog(DialogController controller, App.Controller.ControllerRequest request = null, bool useBackground = true) {
			while(usingCurrentDialogs){//閉じる時はこっちが走ります
				yield return 0;
			}

			var isActive = controller.gameObject.activeInHierarchy;

			if(dialogAnimationing){
				yield break;
			}
			
			_dialogLoading = true;
			
			currentDialogs.Remove(controller);
			currentDialogs.Add(controller);
			
			if( !(controller is TickerController) && GetCurrentPanel() != null){
				foreach(var avatar in GetCurrentPanel().GetComponentsInChildren<App.View.AutoCreateObject>()){
					avatar.Hide();
				}
			}
			int maxDepth = GetMaxDepth();

			if(useBackground){
			var animation = controller.controllerAnimation as App.View.Animation.DialogAnimation;
			if(animation == null){//アニメーション設定
				animation = controller.gameObject.GetComponent<App.View.Animation.DialogAnimation>();
				animation = animation == null ? controller.gameObject.AddComponent<App.View.Animation.DialogAnimation>() : animation;
				animation.animationTarget = controller.gameObject.GetComponentsInChildren<UIPanel>(true)[0];
				animation.animationTransform = animation.animationTarget.transform;
				controller.controllerAnimation = animation;
			}


			DialogBackground.gameObject.layer = LayerMask.NameToLayer("UI2D"); 
			if(!isActive){
				animation.animationTarget.alpha = 0f;
			}else{
				if(animation.animationTarget.alpha == 0f)animation.animationTarget.alpha = 1f;
			}

			animation.backgroundTarget = DialogBackground.GetComponent<UIPanel>();
			
			if(animation.hasBackground()){//背景あったらいろいろと制御とイニシャライズ
				if(!isActive){//開く前の状態をPushしておく
					backgroundDepthStack.Push(DialogBackground.GetComponent<UIPanel>().depth);
				}

				DialogBackground.GetComponent<UIPanel>().depth = ++maxDepth;
				if(!DialogBackground.activeSelf){
					animation.InitBackgroundAlpha();
					DialogBackground.SetActive(true);
				}
			}
			}
			controller.gameObject.SetActive(true);

			var newPanels = controller.panels;
			System.Array.Sort(newPanels, (UIPanel x, UIPanel y) => x.depth.CompareTo(y.depth));
			foreach(var p in newPanels) {
				p.depth = ++maxDepth;
			}

			yield return controller.Load(request);

			if(!isActive){
				yield return controller.LoadAnimation();
			}
			foreach(var dialog in currentDialogs) {
				if(dialog != null && dialog.gameObject.activeSelf && dialog.closeDialogButton != null) {
					dialog.closeDialogButton.buttonEnabled = true;
				}
			}

			_dialogLoading = false;
		}
		
		public void CloseDialog(DialogController controller) {
			CoroutineWrapper.BeginCoroutine(CloseTab(controller));
			CoroutineWrapper.BeginCoroutine(CallCloseDialog(controller));
		}

		public void CloseDialog(Prefabs prefab) {
			var dialog = FindDialog(prefab);
			if(dialog != null) {
				CloseDialog(dialog);
			}
		}
		
		private System.Collections.IEnumerator CallCloseDialog(DialogController controller) {
			if (controller == null) {
				yield break;
			}

			yield return controller.Unload();
			yield return CoroutineWrapper.BeginCoroutine(controller.UnloadAnimationRoutine());
			
			if(!DialogIsActive() && GetCurrentPanel() != null){
				foreach(var avatar in GetCurrentPanel().GetComponentsInChildren<App.View.AutoCreateObject>()){
					if(avatar != null){
						avatar.Show();
					}
				}
			}
		}
		
		public void SwapDialogBackgroundDepth() {
			if(backgroundDepthStack.Count > 1) {
				DialogBackground.GetComponent<UIPanel>().depth = backgroundDepthStack.Pop();
			}else if(DialogBackground.gameObject.GetActive()){
				backgroundDepthStack.Clear();
				DialogBackground.SetActive(false);
			}
		}

		public int DialogBackGroundCount{
			get{
				return backgroundDepthStack.Count;
			}
		}
		public void CloseAllDialog() {
			foreach(var dialog in currentDialogs) {
				if(dialog.gameObject.activeSelf) {
					dialog.Close(true);
				}
			}
		}
		
		public void DisableDialog(DialogController controller){
			var prefab = LoadPrefab(controller.name.Replace("(Clone)", string.Empty));
			GameObjectCacher.Instance.DisableObject(controller.gameObject, prefab);
		}

		//---

		protected SceneController currentScene;
		public SceneController CurrentScene {
			get {
				return currentScene;
			}
		}
		
		public bool loadingScene { get; protected set; }
		private bool registScene = false;
		
		public void LoadScene(string sceneName, App.Controller.ControllerRequest request = null) {
			if(loadingScene) {
				return;
			}
			loadingScene = true;
			registScene = false;
			
#if !UNITY_EDITOR
			try{
#endif
			LoadSceneRoutine(sceneName);
#if !UNITY_EDITOR
			}catch(System.Exception e){
				BattleServer.Shared.UnityWrap.DebugWrap.LogException(e);
				loadingScene = false;
			}
#endif
		}
		
		public IEnumerator WaitForLoadCurrentScene() {
			while(CurrentScene == null || !CurrentScene.gameObject.activeSelf) {
				yield return 0;
			}
		} 
		
		protected void LoadSceneRoutine(string sceneName) {
			cachedPanels.Remove(currentScene);
			UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
			loadingScene = false;
		}
		
		public void RegistScene(SceneController scene) {
			BattleServer.Shared.UnityWrap.DebugWrap.Log("Regist Scene:" + scene);
			currentScene = scene;
			registScene = true;
		}
		
		
		//---
		protected PanelController currentPanel;
		
		public bool loadingPanel { get; protected set; }

		public bool usingCurrentDialogs { get; protected set; }

		public void RegistPanel(PanelController newPanel) {
			currentPanel = newPanel;
			CachePanel(currentScene, newPanel);
			BattleServer.Shared.UnityWrap.DebugWrap.Log("RegistPanel:" + newPanel);
		}
		
		protected Dictionary<SceneController, Dictionary<string, PanelController>> cachedPanels = new Dictionary<SceneController, Dictionary<string, PanelController>>();
		
		public void PreparePanel(SceneController sceneController, GameObject prefab, Transform parent) {
			var instance = GameObject.Instantiate(prefab) as GameObject;
			var controller = instance.GetComponent<PanelController>();
			CachePanel(sceneController, controller);
			
			instance.transform.parent = parent;
			instance.transform.localScale = Vector3.one;
			instance.transform.localPosition = Vector3.zero;
			instance.SetActive(false);
		}
		
		private void CachePanel(SceneController sceneController, PanelController panelController) {
			if(!cachedPanels.ContainsKey(sceneController)) {
				cachedPanels.Add(sceneController, new Dictionary<string, PanelController>());
			}
			var panelName = panelController.name.Replace("(Clone)", string.Empty);
			if(!string.IsNullOrEmpty(panelName)) {
				if (!cachedPanels[sceneController].ContainsKey(panelName))
				cachedPanels[sceneController].Add(panelName, panelController);
			}
		}
		
		public IEnumerator LoadPanel(PanelController newPanel, App.Controller.ControllerRequest request = null) {
			BattleServer.Shared.UnityWrap.DebugWrap.Log("current:" + currentPanel);
			
			//初期化直後はPanelControllerが残っているので
			if(currentPanel == newPanel) {
				newPanel.Reload(request);
			}
			else {
				yield return CoroutineWrapper.BeginCoroutine(TransitPanel(currentPanel, newPanel, request));
			}
		}

		//-----------------------------

		/// <summary>
		/// タイトル画面の遷移を行います
		/// </summary>

		public IEnumerator LoadTopPanel() {
			
			AppInitialize.InitializeFields();

			foreach (var obj in GameObject.FindObjectsOfType<GameObject>()) {
				if(!obj.activeInHierarchy){
					BattleServer.Shared.UnityWrap.DebugWrap.Log(obj.name + " is disable");
				}
				if (isSingletonObject(obj)) {
					BattleServer.Shared.UnityWrap.DebugWrap.Log(obj.name + " is singleton");
					continue;
				}
				
				BattleServer.Shared.UnityWrap.DebugWrap.Log(obj + ": " + obj.transform.parent + ": " + obj.transform.root);
				if(obj.name.Contains ("Game Object")){
					var list = obj.GetComponentsInChildren<MonoBehaviour> () ;
					foreach(var m in list)BattleServer.Shared.UnityWrap.DebugWrap.Log(m);
				}
				GameObject.Destroy(obj);
			}
			
			tabLoading = false;
			
			UnityEngine.SceneManagement.SceneManager.LoadScene("Top");
			yield break;
		}
		
		private bool isSingletonObject(GameObject obj) {
			if (isBattleServerObject(obj)) {
				return true;
			}
			
			if (isSollevikSDKObject(obj)) {
				return true;
			}
			
			if (isBridgeChatSDKObject(obj)) {
				return true;
			}
			
			if (obj.name == "Dispatcher") {
				return true;
			}
			
			if (obj.name == "ChatService") {
				return true;
			}
			return false;
		}
		
		private bool isSRDebuggerObject(GameObject obj) {
			var root = obj.transform.root;
			return obj.name.StartsWith("_SR") || obj.name.StartsWith("SR")
				|| root.name.StartsWith("_SR") || root.name.StartsWith("SR");
		}
		
		private bool isBattleServerObject(GameObject obj) {
			var serverObjects = BattleServerConnectionHandler.ServerObjectNames;
			if (obj.name == "PhotonMono") return true;
			return serverObjects.Contains(obj.name);
		}
		
		private bool isSollevikSDKObject(GameObject obj) {
			return obj.transform.root.name == "SollevikSDK"
				|| (obj.name.EndsWith("Handler")
				    && obj.transform.parent == null); 
		}
		
		private bool isBridgeChatSDKObject(GameObject obj) {
			return obj.transform.root.name == "BridgeChatSDK";
		}

		/// <summary>
		/// 更新があるページの遷移を行います
		/// </summary>
		public IEnumerator LoadPanel(Panel newPanel, App.Controller.ControllerRequest request = null) {
			loadingPanel = true;
			View.Common.CameraMask.touchEnabled = false;

			var panelSetting = panelSettings.Find((PanelSetting a) => {
				return a.panel == newPanel;
			});
			if(panelSetting == null) {
				BattleServer.Shared.UnityWrap.DebugWrap.LogError("panelSetting not found: " + newPanel);
				yield break;
			}

			//シーンごとに切り替わるアトラスをシーンチェンジ前にロードする
			yield return CoroutineWrapper.BeginCoroutine(LoadSceneAtlas(newPanel));

			CoroutineWrapper.BeginCoroutine(CallCloseDialog(FindDialog(Prefabs.WebViewDialog)));
			
			if(currentPanel != null) {
				// Unloadアニメーションの設定
				var current_panel_animation = currentPanel.controllerAnimation as App.View.Animation.PanelAnimation;
				current_panel_animation.type = panelSetting.indicator;
				
				yield return currentPanel.UnloadAnimation();
				yield return currentPanel.Unload();
				
				usingCurrentDialogs = true;
				
				foreach(var dialog in currentDialogs) {
					if(dialog != null && dialog.gameObject.activeSelf) {
						yield return CoroutineWrapper.BeginCoroutine(CallCloseDialog(dialog));
					}
				}
				
				usingCurrentDialogs = false;

				backgroundDepthStack.Clear();
			}

			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != panelSetting.sceneName) {
				App.View.Actor.AvatarCache.Instance.MigrateAvatar();
				GameObjectCacher.Instance.Clear();
				LoadScene(panelSetting.sceneName, request);
				
				while(loadingScene || !registScene || !currentScene.IsInitialize()) {
					yield return 0;
				}
				CoroutineWrapper.Clear();
			}

			if(panelSetting.panel != Panel.TopPanel) {
				var panel = cachedPanels[currentScene][newPanel.ToString()];
				// Loadアニメーションの設定
				var panel_animation = panel.controllerAnimation as App.View.Animation.PanelAnimation;
				panel_animation.type = panelSetting.indicator;

				yield return CoroutineWrapper.BeginCoroutine(LoadPanel(panel, request));
				yield return panel.LoadAnimation();
			}

			if(panelSetting.panel != Panel.QuestTopPanel) {
				View.Common.CameraMask.touchEnabled = true;
			}

			loadingPanel = false;
		}
		
		protected IEnumerator TransitPanel(PanelController oldScene, PanelController newScene, App.Controller.ControllerRequest request) {
			if(oldScene != null) {
				yield return oldScene.Unload();
				oldScene.gameObject.SetActive(false);
			}
			
			DialogBackground.SetActive(false);
			
			currentDialogs = new List<DialogController>();
			yield return newScene.Load(request);
			ConfirmDialogManager.Instance.controllerStack = new List<App.Controller.ControllerRequest>();
			BattleServer.Shared.UnityWrap.DebugWrap.Log("TransitPanelEnd");
		}


		/// <summary>
		/// それぞれのシーンでしか使わない可能性の高いアトラスをシーン切り替え前に読み込んでおく
		/// </summary>
		/// <param name="panel">Panel.</param>
		private IEnumerator LoadSceneAtlas(Panel panel) {

			//ギルドイベント画面
			if (panel == Panel.GuildEventTopPanel) {
				yield return App.View.Common.IconAtlasList.LoadAtlasList ("GuildEvent", (App.View.Common.IconAtlasList _) => {});
			//迷宮画面
			} else if (panel == Panel.LabyrinthTopPanel) {
				yield return App.View.Common.IconAtlasList.LoadAtlasList ("Labyrinth", (App.View.Common.IconAtlasList _) => {});
			} else if (panel == Panel.QuestTopPanel) {
				yield return App.View.Common.IconAtlasList.LoadAtlasList ("Login", (App.View.Common.IconAtlasList _) => {});
			}
		}
		
		public PanelController GetCurrentPanel() {
			return currentPanel;
		}
		
		public bool CurrentPanelIs<T>() {
			return currentPanel is T;
		}
		
		public bool CurrentDialogIs<T>() {
			return CurrentDialog is T;
		}
		
		
		#region タブ切り替え
		private Dictionary<ControllerBase, TabController> currentTabs = new Dictionary<ControllerBase, TabController>();
		
		public bool tabLoading;
		
		public void RegistTab(TabController tab) {
			var parent = tab.GetParentController();
			if(currentTabs.ContainsKey(parent)) {
				currentTabs[parent] = tab;
			}
			else {
				currentTabs.Add(parent, tab);
			}
		}
		
		public IEnumerator LoadTab(TabController tab, App.Controller.ControllerRequest request = null) {
			tabLoading = true;
			View.Common.CameraMask.touchEnabled = false;
			var parent = tab.GetParentController();
			var old_tab = GetCurrentTab(parent);
			if(tab != old_tab && old_tab != null) {
				yield return CoroutineWrapper.BeginCoroutine(UnloadTab(old_tab));
			}
			yield return tab.Load(request);
			tabLoading = false;
			View.Common.CameraMask.touchEnabled = true;
		}
		
		public IEnumerator UnloadTab(TabController tab) {
			yield return tab.Unload();
			tab.gameObject.SetActive(false);
		}

		public IEnumerator CloseTab(ControllerBase parent) {
			if(parent != null && currentTabs.ContainsKey(parent) && currentTabs[parent] != null) {
				yield return CoroutineWrapper.BeginCoroutine(UnloadTab(currentTabs[parent]));
				currentTabs[parent] = null;
			}
		}

		public TabController GetCurrentTab(ControllerBase parent) {
			if(!currentTabs.ContainsKey(parent)) {
				return null;
			}
			return currentTabs[parent];
		}
		#endregion
	}//class SceneManager

}
