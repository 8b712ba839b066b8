/*
 * Runs a showcase panel that steps through a gacha's weapon, armour and anima entries, showing
 * each one's name, type, stats, commentary and a 3D preview either worn by an avatar or as a
 * standalone model. InitializeGacha resets to the first entry and calls ChangeContent.
 * ChangeContent finds the entry for the current index and hands it to InitializeWeapon,
 * InitializeArmor or InitializeAnima. Each of those sets the kind flags and calls UpdateContent,
 * which rebuilds working copies of the player's dress and avatar and then starts an UpdateAvatar
 * or UpdateArtifact coroutine. ContentRotateRoutine calls ChangeContent again after a delay, so
 * entries cycle. The shared runningWait flag lets only one preview build run at a time, and user
 * clicks are ignored while it is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using App.Controller.Gacha;
using App.Model.Artifact;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Util;
using App.Model;
using JsonFx;
using static App.Global;
using App.Model.Master;
using App.View.Common;
using App.Model.Feature;
using App.Util.UI;
using App.Util;
using Sy.Util;

public class Gacha3DController : MonoBehaviour {

	/// <summary>
	/// One stats row. The parent of title is the row object that is shown or hidden, and that row's
	/// parent is the whole list, which is hidden while the detail panel is open.
	/// </summary>
	[Serializable]
	private struct ParamContent
	{
		public Text title;
		public Text value;
	}

	/// <summary>
	/// Exactly one of the three introduction objects is active at a time, through ChangeToRarity3,
	/// 4 or 5. ToggleRarity reads objIntroductionRarity4.activeSelf to decide which way to switch.
	/// </summary>
	[SerializeField] private GameObject objIntroductionRarity3;
	[SerializeField] private GameObject objIntroductionRarity4;
	[SerializeField] private GameObject objIntroductionRarity5;
	[SerializeField] private GameObject buttonIntroductionRarity4;
	[SerializeField] private GameObject buttonIntroductionRarity5;

	[SerializeField] private GameObject rarityButton;
	[SerializeField] private GameObject changeEquipButton;
	[SerializeField] private GameObject genderButton;
	[SerializeField] private Text title;

	/// <summary>
	/// Rows are filled by position from index 0, so the length of this array bounds how many stats
	/// can be listed for one item.
	/// </summary>
	[SerializeField] private ParamContent[] paramContents;

	[SerializeField] private App.View.Gacha.RotateArtifactView rotateArtifactView;
	[SerializeField] private GachaViewCommentaryController viewCommentaryController;
	[SerializeField] private GachaViewCommentaryController viewCommentaryControllerForSkill;
	[SerializeField] private GachaViewDetailController viewDetailControllerForWeapon;
	[SerializeField] private GachaViewDetailController viewDetailControllerForArmor;
	[SerializeField] private GachaViewDetailController viewDetailControllerForAnima;

	[SerializeField] private Gacha3DAvatarRotator rotator;
	[SerializeField] private GachaContentTypeNameInitializer typeName;
	[SerializeField] private uiBehaviourControlKit detailControll;
	[SerializeField] private Text maleIcon;
	[SerializeField] private Text femaleIcon;
	[SerializeField] private GameObject loadingIcon;
	[SerializeField] private Transform indicatorParent;
	[SerializeField] private RawImage avatarImage;
	[SerializeField] private RawImage artifactImage;
	[SerializeField] private Image_NGUI bonusIconImageWeapon;
	[SerializeField] private Image_NGUI bonusIconImageArmor;
	[SerializeField] private GameObject enableStainIconObject;
	[SerializeField] private GameObject levelMaxLabel;

	/// <summary>
	/// Cached and reused by every rotation, so each item stays on screen ten seconds after its
	/// avatar build ends.
	/// </summary>
	private WaitForSeconds wait = new WaitForSeconds(10.0f);
	/// <summary>
	/// Seconds a build coroutine waits, counted down per frame, before rebuilding the preview. Only
	/// UpdateContentToArmor assigns it, so weapon and anima builds use whatever remains of the last
	/// countdown.
	/// </summary>
	private float currentWaitTime = 1.0f; 

	/// <summary>
	/// Selects the evolved (after) or base (before) form. The UpdateContentTo methods can force it
	/// when only one form exists.
	/// </summary>
	private bool isEvolved;
	private bool isEquip;
	private bool isWeapon;
	private bool isAnima;
	
	private GachaContents contents;
	private Gacha currentGacha;
	private App.View.Common.Avatar avatar;
	private int gender;
	/// <summary>
	/// Index of the next entry to show. Weapon, guard and anima entries share this one index space
	/// through their own index fields.
	/// </summary>
	private int index;
	/// <summary>
	/// True while UpdateAvatar or UpdateArtifact is building. A second build request is dropped
	/// while it is set, and ClickEnabled reads it to block clicks.
	/// </summary>
	private bool runningWait = false;
	/// <summary>
	/// The form the user last chose. UpdateContent restores isEvolved from it, so a correction
	/// forced by one item does not carry over to the next.
	/// </summary>
	private bool isEvolvedSave;
	
	/// <summary>
	/// Equipment keyed by position name, as a working copy of the player's dress that is rebuilt on
	/// every UpdateContent and then altered for the preview.
	/// </summary>
	private Dictionary<string, App.Model.Artifact.Artifact> currentArtifact;
	private App.Model.Avatar currentAvatar;
	private App.Model.User currentUser;

	/// <summary>
	/// The preview starts in the player's own avatar gender. The gender toggle then switches
	/// between the values 1 and 2.
	/// </summary>
	void Awake(){
		gender = UserService.OwnUser.status.avatar.gender;
	}

	/// <summary>
	/// Unity cannot start coroutines on an inactive object, so ChangeContent, which may start one,
	/// runs only when the panel is active in the hierarchy.
	/// </summary>
	public void InitializeGacha(Gacha gacha, GachaContents contents, App.View.Common.Avatar avatar){

		UpdateGenderButtonColor();

		this.avatar = avatar;
		if (avatar != null) {
			rotator.targetTransform = avatar.transform;
		}

		currentGacha = gacha;
		InitializeInidcator();
		index = 0;
		isWeapon = true;
		// The rotation is started by its string name, so it must also be stopped by that name.
		StopCoroutine("ContentRotateRoutine");
		if(gameObject.activeInHierarchy)ChangeContent();
	}

	/// <summary>
	/// Shows one indicator dot per entry across all three arrays and hides the extra children. With
	/// 2 weapons, 1 guard and no anima under 5 children, children 0 to 2 are shown and 3 to 4 are
	/// hidden.
	/// </summary>
	private void InitializeInidcator(){
		int count = 0;
		if(currentGacha.weapon != null){
			count += currentGacha.weapon.Length;
		}
		if(currentGacha.guard != null){
			count += currentGacha.guard.Length;
		}
		if(currentGacha.anima != null){
			count += currentGacha.anima.Length;
		}

		for (int i = 0; i < indicatorParent.childCount; i++) {
			if(i < count){
				indicatorParent.GetChild(i).gameObject.SetActive(true);
			}else{
				indicatorParent.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The first child of each indicator is its highlight. All highlights are cleared, then the
	/// highlight at index is lit; ChangeContent calls this before it increments index, so index
	/// still names the entry just shown.
	/// </summary>
	private void UpdateIndicator(){
		for (int i = 0; i < indicatorParent.childCount; i++) {
			indicatorParent.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
		indicatorParent.GetChild(index).GetChild(0).gameObject.SetActive(true);
	}

	/// <summary>
	/// Waits for any running avatar build to finish before the ten-second count starts, so a slow
	/// build does not shorten an item's display time.
	/// </summary>
	private IEnumerator ContentRotateRoutine(){
		if(avatar != null)yield return avatar.WaitForBuildEnd();
		yield return wait;
		ChangeContent();
	}
	
	private void ChangeContent(){
		AnimaGachaContents animaContents = null;
		ArmorGachaContents armorContents = null;
		WeaponGachaContents weaponContents = null;
		
		// Lookup order is anima, then guard, then weapon. Each later lookup runs only when the
		// earlier ones found nothing, so if two kinds share an index, the earlier kind wins.
		animaContents = (currentGacha.anima == null || currentGacha.anima.Length == 0) ? null : currentGacha.anima.FirstOrDefault(a => a.index == index);
		if(animaContents == null)armorContents = (currentGacha.guard == null || currentGacha.guard.Length == 0) ? null : currentGacha.guard.FirstOrDefault(a => a.index == index);
		if(armorContents == null)weaponContents = (currentGacha.weapon == null || currentGacha.weapon.Length == 0) ? null : currentGacha.weapon.FirstOrDefault(a => a.index == index);

		//どのindexの排除コンテンツもなかったらindexを0に戻して終わり
		if(animaContents == null && armorContents == null && weaponContents == null){
			// Wraps around. With entries 0 to 2, index becomes 3 after entry 2 is shown; the next
			// call finds nothing, sets index to 0 and recurses once. When index is already 0,
			// meaning nothing matches at all, it returns without recursing, so the recursion ends.
			if(index != 0){
				index = 0;
				ChangeContent();
			}
			return;
		}

		if(animaContents != null){
			InitializeAnima(animaContents as AnimaGachaContents);
		}
		if(armorContents != null){
			InitializeArmor(armorContents as ArmorGachaContents);
		}
		if(weaponContents != null){
			InitializeWeapon(weaponContents as WeaponGachaContents);
		}

		UpdateIndicator();

		// Advanced only after the current entry is displayed, so the next call shows the following
		// entry.
		index++;
		// Auto-rotation resumes only while the detail panel is closed. OnClickDetailButton starts
		// it again when the panel closes.
		if(!detailControll.gameObject.activeSelf && gameObject.activeInHierarchy){
			StartCoroutine("ContentRotateRoutine");
		}

	}

	/// <summary>
	/// Anima entries offer no equip, gender or level-max controls and no bonus icons, so all of
	/// these are hidden before the content is drawn.
	/// </summary>
	private void InitializeAnima(AnimaGachaContents contents){
		isWeapon = false;
		isAnima = true;
		this.contents = contents;
		changeEquipButton.SetActive(false);
		genderButton.SetActive(false);
		levelMaxLabel.SetActive(false);
		bonusIconImageWeapon.transform.parent.gameObject.SetActive(false);
		bonusIconImageArmor.transform.parent.gameObject.SetActive(false);
		UpdateContent(0f);
	}

	private void InitializeWeapon(WeaponGachaContents contents){
		isWeapon = true;
		isAnima = false;
		this.contents = contents;
		changeEquipButton.SetActive(true);
		genderButton.SetActive(true);
		levelMaxLabel.SetActive(true);
		int artifactid = contents.GetTempArtifactId();
		// The bonus icon is shown only when some entry in FeatureService.boosts carries this
		// item's artifact id.
		if (FeatureService.boosts != null && FeatureService.boosts.Any(a => a.artifactId == artifactid)) {
			bonusIconImageWeapon.transform.parent.gameObject.SetActive(true);
			bonusIconImageArmor.transform.parent.gameObject.SetActive(false);
			InitializeBonusIconImage(bonusIconImageWeapon);
		} else {
			bonusIconImageWeapon.transform.parent.gameObject.SetActive(false);
			bonusIconImageArmor.transform.parent.gameObject.SetActive(false);
		}
		UpdateContent(0f);
	}

	private void InitializeArmor(ArmorGachaContents contents){
		isWeapon = false;
		isAnima = false;
		this.contents = contents;
		changeEquipButton.SetActive(true);
		genderButton.SetActive(true);
		levelMaxLabel.SetActive(true);
		int artifactid = contents.GetTempArtifactId();
		if (FeatureService.boosts != null && FeatureService.boosts.Any(a => a.artifactId == artifactid)) {
			bonusIconImageWeapon.transform.parent.gameObject.SetActive(false);
			bonusIconImageArmor.transform.parent.gameObject.SetActive(true);
			InitializeBonusIconImage(bonusIconImageArmor);
		} else {
			bonusIconImageWeapon.transform.parent.gameObject.SetActive(false);
			bonusIconImageArmor.transform.parent.gameObject.SetActive(false);
		}
		UpdateContent(0f);
	}

	/// <summary>
	/// The sprite comes from the first feature whose sub_type is maze, buster or retrieval. If
	/// there is none, the icon is left as it was.
	/// </summary>
	private void InitializeBonusIconImage(Image_NGUI bonusImage) {
		if (FeatureService.featureList == null) return;

		var featureEp = FeatureService.featureList.FirstOrDefault(a => (a.sub_type == "maze" || a.sub_type == "buster" || a.sub_type == "retrieval"));
		if (featureEp != null) {
			bonusImage.atlas = new Item().GetAtlas(featureEp.epImage);
			bonusImage.UpdateSprite(featureEp.epImage);
		}
	}

	private void UpdateContentToWeapon(){
		// In equip mode the item is previewed on the avatar render; otherwise it is previewed as a
		// standalone model.
		avatarImage.gameObject.SetActive(isEquip);
		artifactImage.gameObject.SetActive(!isEquip);

		viewDetailControllerForWeapon.gameObject.SetActive(true);
		viewDetailControllerForArmor.gameObject.SetActive(false);
		viewDetailControllerForAnima.gameObject.SetActive(false);

		var weaponContents = contents as WeaponGachaContents;
		var content = isEvolved ? weaponContents.after : weaponContents.before;
		// Falls back when a form is missing. With before present and after null, an evolved
		// request shows before and clears isEvolved. With before null, after is shown and
		// isEvolved is set. The before check runs second, so it wins.
		if(isEvolved && content == null){
			content = weaponContents.before;
			isEvolved = false;
		}
		if(weaponContents.before == null){
			content = weaponContents.after;
			isEvolved = true;
		}
		viewCommentaryController.InitializeWeaponContent(weaponContents,isEvolved);

		viewCommentaryControllerForSkill.gameObject.SetActive(true);
		viewCommentaryControllerForSkill.InitializeSkillContent(weaponContents);

		enableStainIconObject.SetActive(false);
		// The rarity toggle is offered only when both forms exist with a non-zero artifact id.
		if((contents as WeaponGachaContents).after == null || (contents as WeaponGachaContents).after.artifact_id == 0 || (contents as WeaponGachaContents).before == null || (contents as WeaponGachaContents).before.artifact_id == 0){
			rarityButton.SetActive(false);
		}else{
			rarityButton.SetActive(true);
		}

		//武器詳細UIの更新
		var master = MasterCacher<ArtifactCacher, App.Model.Master.Artifact>.Instance().FindFromID(content.artifact_id);
		title.text = master.GetNameForGender(gender);
		typeName.Initialize(Localization.Get(master.GetTypeLocalizeKey()));
		viewDetailControllerForWeapon.InitializeWeapon(content);

		// All rows are hidden first, so rows left over from an item with more stats do not stay
		// visible.
		foreach(var paramContent in paramContents)
			paramContent.title.transform.parent.gameObject.SetActive(false);

		//初期ステータスの表示
		var allMaster = MasterCacher<ArtifactCacher, App.Model.Master.Artifact>.Instance().FindFromID(content.artifact_id);
		int counter = 0;
		// Rows are filled in the dictionary's enumeration order with each stat's max growth value.
		foreach (var param in allMaster.growthParams.basicStatus.GetGrowthParamDictionary()) {
			paramContents[counter].title.transform.parent.gameObject.SetActive(true);
			paramContents[counter].title.text = Localization.Get(param.Key);
			paramContents[counter].value.text = param.Value.max.ToString();
			counter++;
		}

		// Outside equip mode the standalone model is built. In equip mode a copy of the item
		// replaces or fills its position slot on the avatar.
		if (!isEquip) {		
			CoroutineWrapper.BeginCoroutine(UpdateArtifact(allMaster));
		}else{
			if (currentArtifact.ContainsKey(master.position.ToString())) {
				currentArtifact[master.position.ToString()] = App.Model.Artifact.Artifact.CopyArtifact(master);
			} else {
				currentArtifact.Add(master.position.ToString(), App.Model.Artifact.Artifact.CopyArtifact(master));
			}
			
			// メインウェポンを片手武器から両手武器に変えたときにサブウェポンを消去 / Delete Subweapon when mainweapon is one-hand sword and you change it to two-hand weapon
			if (currentArtifact.ContainsKey(App.Model.Master.Artifact.Position.subweapon.ToString()) && master.position == App.Model.Master.Artifact.Position.mainweapon && master.isInBothHands) {
				currentArtifact.Remove(App.Model.Master.Artifact.Position.subweapon.ToString());
			}
			
			// サブウェポンがくる時に両手武器を装備していたら消す / Delete existing mainweapon if subweapon equip both hand weapon
			if (master.position == App.Model.Master.Artifact.Position.subweapon && currentArtifact.ContainsKey(App.Model.Master.Artifact.Position.mainweapon.ToString()) && currentArtifact[App.Model.Master.Artifact.Position.mainweapon.ToString()].Master.isInBothHands) {
				currentArtifact.Remove(App.Model.Master.Artifact.Position.mainweapon.ToString());
			}
			
			CoroutineWrapper.BeginCoroutine(UpdateAvatar());
		}
	}

	private void UpdateContentToArmor(float waitTime){
		avatarImage.gameObject.SetActive(true);
		artifactImage.gameObject.SetActive(false);

		viewDetailControllerForWeapon.gameObject.SetActive(false);
		viewDetailControllerForArmor.gameObject.SetActive(true);
		viewDetailControllerForAnima.gameObject.SetActive(false);

		//アバター武具の取得
		var armorContents = contents as ArmorGachaContents;
		// An armour without an evolved form shows its base form, as a weapon does.
		if(isEvolved && string.IsNullOrEmpty(armorContents.after.text)){
			isEvolved = false;
		}

		viewCommentaryController.InitializeArmorContents(armorContents,isEvolved);

		viewCommentaryControllerForSkill.gameObject.SetActive(false);

		//着生の表示
		enableStainIconObject.SetActive(currentArtifact.Any(a => a.Value.Master.color_num > 0));

		//ここで現在の表示内容を決定する(内容を建国した後に処理するとIndexErrorになる)
		var content = isEvolved ? armorContents.after : armorContents.before;
		if(string.IsNullOrEmpty(armorContents.before.text)){
			content = armorContents.after;
			isEvolved = true;
		}

		// The rarity toggle is offered only when both forms have text.
		if(string.IsNullOrEmpty((contents as ArmorGachaContents).before.text) || string.IsNullOrEmpty((contents as ArmorGachaContents).after.text)){
			rarityButton.SetActive(false);
		}else{
			rarityButton.SetActive(true);
		}

		title.text = content.name;
		// The type label comes from the first artifact of the set.
		var artifactMaster = MasterCacher<ArtifactCacher, App.Model.Master.Artifact>.Instance().FindFromID(content.artifact_ids[0]);
		var localizeKey = artifactMaster.GetTypeLocalizeKey();
		typeName.Initialize(Localization.Get(localizeKey));

		viewDetailControllerForArmor.InitializeArmor(content);

		foreach(var paramContent in paramContents)
			paramContent.title.transform.parent.gameObject.SetActive(false);

		// Stats come straight from the content. Here l is a localization key and v is the shown
		// value.
		for (int i = 0; i < content.status.Length; i++) {
			paramContents[i].title.transform.parent.gameObject.SetActive(true);
			paramContents[i].title.text = Localization.Get(content.status[i].l);
			paramContents[i].value.text = content.status[i].v.ToString();
		}

		// Each piece of the set overwrites the player's item in its slot. Slots the set does not
		// cover keep the player's own gear.
		foreach(var artifactId in content.artifact_ids){
			var master = MasterCacher<ArtifactCacher, App.Model.Master.Artifact>.Instance().FindFromID(artifactId);
			if(currentArtifact.ContainsKey(master.position.ToString())){
				currentArtifact[master.position.ToString()] = App.Model.Artifact.Artifact.CopyArtifact(master);
			}else{
				currentArtifact.Add(master.position.ToString(), App.Model.Artifact.Artifact.CopyArtifact(master));
			}
		}

		// Outside equip mode both weapon slots are emptied, so the armour is shown without
		// weapons.
		if(!isEquip){
			if(currentArtifact.ContainsKey(App.Model.Master.Artifact.Position.mainweapon.ToString())){
				currentArtifact.Remove(App.Model.Master.Artifact.Position.mainweapon.ToString());
			}
			if(currentArtifact.ContainsKey(App.Model.Master.Artifact.Position.subweapon.ToString())){
				currentArtifact.Remove(App.Model.Master.Artifact.Position.subweapon.ToString());
			}
		}
		// Sets the delay that the UpdateAvatar countdown uses before it rebuilds.
		currentWaitTime = waitTime;
		CoroutineWrapper.BeginCoroutine(UpdateAvatar(), this);
	}

	private void UpdateContentToAnima(){
		avatarImage.gameObject.SetActive(false);
		artifactImage.gameObject.SetActive(true);

		viewDetailControllerForAnima.gameObject.SetActive(true);
		viewDetailControllerForWeapon.gameObject.SetActive(false);
		viewDetailControllerForArmor.gameObject.SetActive(false);

		var animaContent = contents as AnimaGachaContents;
		// Only the base form of an anima is shown. isEvolved is forced false and the rarity button
		// is hidden.
		var content = animaContent.before;
		isEvolved = false;

		viewCommentaryController.InitializeAnimaContent(animaContent, isEvolved);
		viewCommentaryControllerForSkill.gameObject.SetActive(true);
		viewCommentaryControllerForSkill.InitializeSkillContent(animaContent);

		enableStainIconObject.SetActive(false);
		rarityButton.SetActive(false);

		//武器詳細UIの更新
		var master = MasterCacher<ArtifactCacher, App.Model.Master.Artifact>.Instance().FindFromID(content.artifact_id);
		title.text = master.GetNameForGender(gender);
		typeName.Initialize(Localization.Get(master.GetTypeLocalizeKey()));
		viewDetailControllerForAnima.InitializeAnima(content);

		foreach(var paramContent in paramContents)
			paramContent.title.transform.parent.gameObject.SetActive(false);

		//初期ステータスの表示
		var allMaster = MasterCacher<ArtifactCacher, App.Model.Master.Artifact>.Instance().FindFromID(content.artifact_id);
		int counter = 0;
		foreach (var param in allMaster.growthParams.basicStatus.GetGrowthParamDictionary()) {
			paramContents[counter].title.transform.parent.gameObject.SetActive(true);
			paramContents[counter].title.text = Localization.Get(param.Key);
			paramContents[counter].value.text = param.Value.max.ToString();
			counter++;
		}

		CoroutineWrapper.BeginCoroutine(UpdateArtifact(allMaster));
	}

	private void UpdateContent(float waitTime = 1.0f){
		// Starts from the user's chosen form; the UpdateContentTo methods may then correct it for
		// the current item.
		isEvolved = isEvolvedSave;
		// The JSON round trip yields fresh objects, so later edits to currentArtifact and
		// currentAvatar leave the user's stored status unchanged.
		currentArtifact = JsonSerializer.Deserialize<Dictionary<string, App.Model.Artifact.Artifact>>(JsonWriter.Serialize(UserService.OwnUser.status.dress));
		currentAvatar = JsonSerializer.Deserialize<App.Model.Avatar>(JsonWriter.Serialize(UserService.OwnUser.avatar));

		// When the preview gender differs from the player's own, the eye, hair and mouth parts are
		// reset to 1.
		if(currentAvatar.gender != gender){
			currentAvatar.eye = 1;
			currentAvatar.hair = 1;
			currentAvatar.mouth = 1;
		}
		currentAvatar.gender = gender;

		if(isWeapon){
			UpdateContentToWeapon();
		}else if(isAnima){
			UpdateContentToAnima();
		}else{
			UpdateContentToArmor(waitTime);
		}

		// Runs after the UpdateContentTo step, so it sees the corrected isEvolved. Anima pick the
		// introduction by master rarity, and a rarity other than 3, 4 or 5 leaves the introduction
		// unchanged. Weapons and armour show 5 when evolved and 4 otherwise.
		if(isAnima){
			var animaMaster = MasterCacher<ArtifactCacher, App.Model.Master.Artifact>.Instance().FindFromID(((contents as AnimaGachaContents).before).artifact_id);
			switch(animaMaster.rarity){
			case 3:
				ChangeToRarity3();
				break;
			case 4:
				ChangeToRarity4();
				break;
			case 5:
				ChangeToRarity5();
				break;
			}
		} else if(isEvolved){
			ChangeToRarity5();
		}else{
			ChangeToRarity4();
		}
	}

	public bool isRunningWait{
		get{
			return runningWait;
		}
	}

	private GachaTopController _gachaTopController;

	/// <summary>
	/// Found once with GetComponentInParent, then cached.
	/// </summary>
	private GachaTopController gachaTopController {
		get {
			if (_gachaTopController == null) {
				_gachaTopController = GetComponentInParent<GachaTopController>();
			}
			return _gachaTopController;
		}
	}

	private GraphicRaycaster _rayCaster;

	/// <summary>
	/// Taken from the current scene panel's top controller on first use, then cached.
	/// </summary>
	private GraphicRaycaster rayCaster {
		get {
			if (_rayCaster == null) {
				var controller = App.Global.SceneManager.GetCurrentPanel() as GachaTopPanelController;
				_rayCaster = controller.GachaTopController.GetComponent<GraphicRaycaster>();
			}

			return _rayCaster;
		}
	}

	private IEnumerator UpdateAvatar(){

		// Without an avatar there is nothing to build, so only the loading icon is hidden.
		if(avatar == null){
			loadingIcon.SetActive(false);
			yield break;
		}

		if(runningWait){
			yield break;
		}

		// Captures the gacha at the start. A build requested while this one runs is dropped by
		// runningWait, so the end of this method checks whether the gacha changed and shows the
		// new one's content.
		var gacha = currentGacha;

		runningWait = true;

		// チュートリアル中は Ray Caster のOFF/ONを行わず、キャラクター詳細の触れるようにする
		var rayCasterNeed = !TutorialManager.Instance.IsTutorialRunning && rayCaster.enabled;
		if (rayCasterNeed) {
			rayCaster.enabled = false;
		}

		// Counts down by frame time; a 1.0 second wait at 60 frames per second takes about 60
		// frames.
		while(currentWaitTime > 0){
			yield return new WaitForEndOfFrame();
			currentWaitTime -= Time.deltaTime;
		}

		artifactImage.gameObject.SetActive(false);	//レンダーテクスチャが表示切替で固まることがあるので、画面の外に移動させる
		avatarImage.gameObject.SetActive(false);	//レンダーテクスチャが表示切替で固まることがあるので、画面の外に移動させる
		loadingIcon.SetActive(true);

		// Builds with the working copies and the player's job id, then waits until the build has
		// fully ended before the image is shown.
		yield return avatar.Build(currentArtifact, currentAvatar, UserService.OwnUser.job_id, null, false, false);
		yield return avatar.WaitForBuildEnd();

		loadingIcon.SetActive(false);
		avatarImage.gameObject.SetActive(true);
		runningWait = false;

		if (rayCasterNeed) {
			rayCaster.enabled = true;
		}

		if(gacha.id != currentGacha.id){
			StopCoroutine("ContentRotateRoutine");
			ChangeContent();
		}
	}

	/// <summary>
	/// Same sequence as UpdateAvatar, but it builds the standalone rotating model of the given
	/// master artifact for the current gender.
	/// </summary>
	private IEnumerator UpdateArtifact(App.Model.Master.Artifact artifact){

		if(runningWait){
			yield break;
		}

		var gacha = currentGacha;

		runningWait = true;
		
		// チュートリアル中は Ray Caster のOFF/ONを行わず、キャラクター詳細の触れるようにする
		var rayCasterNeed = !TutorialManager.Instance.IsTutorialRunning && rayCaster.enabled;
		if (rayCasterNeed) {
			rayCaster.enabled = false;
		}

		while(currentWaitTime > 0){
			yield return new WaitForEndOfFrame();
			currentWaitTime -= Time.deltaTime;
		}

		if (artifactImage == null) yield break;

		artifactImage.gameObject.SetActive(false);	//レンダーテクスチャが表示切替で固まることがあるので、画面の外に移動させる
		avatarImage.gameObject.SetActive(false);	//レンダーテクスチャが表示切替で固まることがあるので、画面の外に移動させる
		loadingIcon.SetActive(true);

		yield return CoroutineWrapper.BeginCoroutine(rotateArtifactView.Build(artifact, gender));

		loadingIcon.SetActive(false);
		artifactImage.gameObject.SetActive(true);
		runningWait = false;

		if (rayCasterNeed) {
			rayCaster.enabled = true;
		}

		if(gacha.id != currentGacha.id){
			StopCoroutine("ContentRotateRoutine");
			ChangeContent();
		}
	}

	/// <summary>
	/// Switches the introduction, then flips isEvolved through OnClickChangeRarityButton.
	/// UpdateContent then chooses the introduction again from the resulting form.
	/// </summary>
	public void ToggleRarity() {
		if(!objIntroductionRarity4.activeSelf){
			ChangeToRarity4();
		}else{
			ChangeToRarity5();
		}
		OnClickChangeRarityButton();
	}

	private void ChangeToRarity3() {
		objIntroductionRarity3.SetActive(true);
		objIntroductionRarity4.SetActive(false);
		objIntroductionRarity5.SetActive(false);
		buttonIntroductionRarity4.SetActive(false);
		buttonIntroductionRarity5.SetActive(false);
	}

	private void ChangeToRarity5() {
		objIntroductionRarity3.SetActive(false);
		objIntroductionRarity4.SetActive(false);
		objIntroductionRarity5.SetActive(true);
		buttonIntroductionRarity4.SetActive(false);
		buttonIntroductionRarity5.SetActive(true);
	}

	private void ChangeToRarity4(){
		objIntroductionRarity3.SetActive(false);
		objIntroductionRarity4.SetActive(true);
		objIntroductionRarity5.SetActive(false);
		buttonIntroductionRarity4.SetActive(true);
		buttonIntroductionRarity5.SetActive(false);
	}

	/// <summary>
	/// Stopping before starting makes the ten-second timer begin again and avoids two rotations
	/// running at once.
	/// </summary>
	public void RestartRotate(){
		StopRotate();
		StartRotate();
	}

	public void StopRotate(){
		StopCoroutine("ContentRotateRoutine");
	}

	public void StartRotate(){
		StartCoroutine("ContentRotateRoutine");
	}

	/// <summary>
	/// Opening the detail panel hides the stats list and pauses rotation; closing it shows the list
	/// again and resumes rotation.
	/// </summary>
	public void OnClickDetailButton(){
		if(detailControll.gameObject.activeSelf){
			detailControll.active = false;
			StartCoroutine("ContentRotateRoutine");
			paramContents[0].title.transform.parent.parent.gameObject.SetActive(true);
		}else{
			detailControll.gameObject.SetActive(true);
			detailControll.active = true;
			paramContents[0].title.transform.parent.parent.gameObject.SetActive(false);
			StopCoroutine("ContentRotateRoutine");
		}
	}

	public void OnClickGenderButton(){
		// Flips between 1 and 2; any other value becomes 1.
		gender = gender == 1 ? 2:1;
		UpdateGenderButtonColor();
		UpdateContent(waitTime:0f);
		RestartRotate();
	}

	private void UpdateGenderButtonColor() {
		maleIcon.color = gender == 1 ? new Color(114f/255f,203f/255f,1f,1f) :  Color.grey;
		femaleIcon.color = gender == 2 ? new Color(1f,113f/255f,113f/255f,1f) : Color.grey;
	}

	/// <summary>
	/// The choice is saved in isEvolvedSave, so it survives the move to the next item.
	/// </summary>
	public void OnClickChangeRarityButton(){
		isEvolved = !isEvolved;
		isEvolvedSave = isEvolved;
		UpdateContent(waitTime:0f);
		viewCommentaryController.UpdateContent(isEvolved);
		RestartRotate();
	}

	/// <summary>
	/// Ignored while a build runs or the top controller is tweening.
	/// </summary>
	public void OnClickChangeEquipButton(){
		if (!ClickEnabled) {
			return;
		}
		isEquip = !isEquip;
		UpdateContent(waitTime: 0f);
		RestartRotate();
	}

	/// <summary>
	/// A tap skips straight to the next item without waiting for the timer.
	/// </summary>
	public void OnClickRenderTexture() {
		if (!ClickEnabled) {
			return;
		}
		SyAudio.PlaySystemSE("sys_shorttap");
		StopCoroutine("ContentRotateRoutine");
		ChangeContent();
	}

	private bool ClickEnabled {
		get {
			return !runningWait && !gachaTopController.isTweening;
		}
	}
}
