/*
 * Runs this object's action trigger table and holds the static registries and message-window
 * helpers that the rest of OtherObjectActionCore uses. executeActionTrigger walks every configured
 * slot in order. It filters each slot by trigger kind, touch timer, collide target, a condition on
 * the param array and an optional tailing check, then either fires a side effect (fade, scene
 * name, sound, animation, positioning) or updates one param slot. Tailing-target cancellation is
 * collected in local flags and applied only after the loop, so later slots in the same call still
 * match the current tailing target. getValue and getWord scan char arrays and report where they
 * stopped through the shared resultOffset field, read back by getResultOffset, while static lists
 * shared by all instances keep demanded avatars, registered avatar objects and extension commands
 * as string-keyed dictionaries.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using BriveRel;

namespace BriveRel
{
/// <summary>
/// Other object action core.
/// </summary>
public partial class OtherObjectActionCore : MonoBehaviour
{
	// アクショントリガー発動
	private void executeActionTrigger(ActionTrigger trigger, GameObject collideObject = null)
	{
		// Nothing fires until fInitialize is set, and Touch timers do not accumulate before then
		// either.
		if (!fInitialize) {
			return;
		}
		
		// Both flags are gathered across all slots and acted on only after the loop, at the end of
		// the method.
		bool fTailingCancel = false;
		bool fChangeCancel = false;
		
		// Slots are parallel arrays indexed by i, and every slot that passes its filters fires, so
		// one call can run several actions in slot order.
		for (int i = 0; i < actionTriggerSize; i ++) {
			// In this method the flag is set only by a Single Touch slot after it fires, which
			// permanently skips that slot.
			if (fActionTriggerStop[i]) {
				continue;
			}
			
			// トリガーとcollideObject
			if (trigger != actionTrigger[i]) {
				// A TouchAll slot also answers any trigger whose enum value is above
				// LeaveCrossHairPoint; triggers at or below it are skipped, as is every other
				// mismatch.
				if (actionTrigger[i] == ActionTrigger.TouchAll) {
					if (trigger <= ActionTrigger.LeaveCrossHairPoint) {
						continue;
					}
				} else {
					continue;
				}
			}
			// collideObj stays null for non-collide triggers, so later steps that need a collider
			// skip those slots.
			GameObject collideObj = null;
			
			// タイマークリア
			if (actionTrigger[i] == ActionTrigger.Touch) {
				// Timer slots add frame time on each Touch call and fire only once the pool
				// reaches actionTriggerTime; at 0.016 s per frame and a time of 0.5 s, the slot
				// fires on the 32nd consecutive call.
				if (actionTriggerType[i] == ActionTriggerType.Timer) {
					actionTriggerTimePool[i] += Time.deltaTime;
					if (actionTriggerTimePool[i] < actionTriggerTime[i]) {
						continue;
					}
				}
				
				// After firing, a Single slot is stopped for good, while any other type restarts
				// its timer from zero.
				if (actionTriggerType[i] == ActionTriggerType.Single) {
					fActionTriggerStop[i] = true;
				} else {
					actionTriggerTimePool[i] = 0;
				}
			}
			// トレーサー照準
			else if (actionTrigger[i] == ActionTrigger.CollideEnter || actionTrigger[i] == ActionTrigger.CollideStay || actionTrigger[i] == ActionTrigger.CollideExit) {
				// While fTailingTargetCancel is set, CollideStay slots are ignored; the flag is
				// cleared after the loop once a CollideExit from the current tailing target is
				// seen.
				if (actionTrigger[i] == ActionTrigger.CollideStay) {
					if (fTailingTargetCancel) {
						continue;
					}
				}
				// With no configured object, any collider qualifies as long as GameObjectMGR holds
				// a core for it of kind Charactor or None.
				if (actionTriggerObject[i] == null) {
					if (collideObject == null) {
						continue;
					}
					
					// The handle is fetched by the index hasGameObject returns for the collider; a
					// missing core or another kind skips the slot even though collideObj was
					// already recorded.
					OtherObjectActionCore colCore = (OtherObjectActionCore)(object)GameObjectMGR.Instance.getObjectHandle(GameObjectMGR.Instance.hasGameObject(collideObject), false);
					collideObj = collideObject;
					if (colCore == null) {
						continue;
					}
					if (colCore.objectKind != GameObjectKind.Charactor && colCore.objectKind != GameObjectKind.None) {
						continue;
					}
				}
				else {
					// With a configured object, both names go through getGameObjectName and fall
					// back to the raw name when it returns nothing, so objects with the same
					// registered name match; if no collider is passed, the slot goes on with
					// collideObj null.
					if (collideObject != null) {
						string colName = GameObjectMGR.Instance.getGameObjectName(collideObject.name);
						if (colName == null || colName.Length == 0) {
							colName = collideObject.name;
						}
						
						string trgName = GameObjectMGR.Instance.getGameObjectName(actionTriggerObject[i].name);
						if (trgName == null || trgName.Length == 0) {
							trgName = actionTriggerObject[i].name;
						}
						
						collideObj = collideObject;
						if (!trgName.Equals(colName)) {
							continue;
						}
					}
				}
				
				// Leaving the current tailing target only marks it for clearing after the loop and
				// does not stop this or later slots from firing.
				if (actionTrigger[i] == ActionTrigger.CollideExit) {
					if (collideObj != null) {
						if (tailingTargetCurrent != null && collideObj.Equals(tailingTargetCurrent)) {
							fTailingCancel = true;
						}
					}
				}
			}
			
			// 条件処理
			if (actionTriggerConditions[i] != ActionTriggerConditions.None) {
				// Random passes when Random.value is at most the condition value, so 0.25 fires
				// about one time in four and values of 1 or more always pass.
				if (actionTriggerConditions[i] == ActionTriggerConditions.Random) {
					if (UnityEngine.Random.value > actionTriggerConditionsValue[i]) {
						continue;
					}
				} else {
					// Comparison conditions read param at the configured index, and an index out
					// of range skips the test and lets the slot fire; Greator passes only when
					// param is strictly greater, and Less only when it is strictly less.
					if (actionTriggerConditionsParam[i] >= 0 && actionTriggerConditionsParam[i] < paramSize) {
						switch (actionTriggerConditions[i]) {
						case ActionTriggerConditions.Equal:
							// Inside this switch, continue still targets the for loop and skips
							// the rest of the slot.
							if (param[actionTriggerConditionsParam[i]] != actionTriggerConditionsValue[i]) continue;
							break;
						case ActionTriggerConditions.Greator:
							if (param[actionTriggerConditionsParam[i]] <= actionTriggerConditionsValue[i]) continue;
							break;
						case ActionTriggerConditions.Less:
							if (param[actionTriggerConditionsParam[i]] >= actionTriggerConditionsValue[i]) continue;
							break;
						case ActionTriggerConditions.NotEqual:
							if (param[actionTriggerConditionsParam[i]] == actionTriggerConditionsValue[i]) continue;
							break;
						}
					}
				}
			}
			
			// アクション
			if (actionTriggerAction[i] == ActionTriggerAction.None) {
				continue;
			}
			// The tailing check affects only collide triggers: the collider must be the change
			// target on a CollideExit that has one, or otherwise the current tailing target, and a
			// slot with neither target is skipped.
			if (actionTriggerTailingCheck[i]) {
				if (actionTrigger[i] == ActionTrigger.CollideEnter || actionTrigger[i] == ActionTrigger.CollideStay || actionTrigger[i] == ActionTrigger.CollideExit) {
					if (collideObj == null) {
						continue;
					}
					if (actionTrigger[i] == ActionTrigger.CollideEnter) {
						// CollideEnter drops any change target first, so it always compares
						// against the tailing target.
						changeTargetObject = null;
					}
					if (changeTargetObject != null && actionTrigger[i] == ActionTrigger.CollideExit) {
						if (!collideObj.Equals(changeTargetObject)) {
							continue;
						}
						// Matching the change target on exit schedules its clearing after the
						// loop.
						fChangeCancel = true;
					}
					else if (tailingTargetCurrent != null) {
						if (!collideObj.Equals(tailingTargetCurrent)) {
							continue;
						}
					}
					else {
						continue;
					}
				}
			}
			
			// Actions in this switch end with continue and bypass the param stage below; AppQuit
			// uses break, but no param case handles it, and actions not listed here fall through
			// to the param stage.
			switch (actionTriggerAction[i]) {
			
			// アプリ-FB-アクション
			case ActionTriggerAction.FB_LogIn:
				setFaceBookDemand(this, actionTriggerAction[i], null, null);
				continue;
			case ActionTriggerAction.FB_LogOut:
				setFaceBookDemand(this, actionTriggerAction[i], null, null);
				continue;
			case ActionTriggerAction.FB_FriendData_Param:
				// Sends two param values chosen by index: the param index and the truncated value
				// must differ and both lie in range, so param index 2 with value 5.0 sends
				// param[2] and param[5] cast to int.
				if (actionTriggerActionParam[i] == (int)actionTriggerActionValue[i]) {
					continue;
				}
				if (actionTriggerActionParam[i] < 0 || actionTriggerActionParam[i] >= paramSize) {
					continue;
				}
				if ((int)actionTriggerActionValue[i] < 0 || (int)actionTriggerActionValue[i] >= paramSize) {
					continue;
				}
				setFaceBookDemand(this, actionTriggerAction[i], new int[]{(int)param[actionTriggerActionParam[i]], (int)param[(int)actionTriggerActionValue[i]]}, null);
				continue;
			case ActionTriggerAction.FB_FriendData_Fixed:
				// Here the two numbers themselves are sent without range checks, with the value
				// truncated toward zero.
				setFaceBookDemand(this, actionTriggerAction[i], new int[]{actionTriggerActionParam[i], (int)actionTriggerActionValue[i]}, null);
				continue;
			case ActionTriggerAction.FB_InviteApp_FriendData:
				continue;
			case ActionTriggerAction.FB_InviteApp_Fixed:
				continue;
			case ActionTriggerAction.FB_PostImage:
				continue;
			case ActionTriggerAction.FB_PostMessage:
				continue;
			case ActionTriggerAction.FB_ShowPostDialog:
				continue;
			
			// アプリ-GPGS-アクション
			case ActionTriggerAction.GPGS_CloudSave:
				continue;
			case ActionTriggerAction.GPGS_CloudLoad:
				continue;
			case ActionTriggerAction.GPGS_SignIn:
				continue;
			case ActionTriggerAction.GPGS_SignOut:
				continue;
				
			// アプリケーション
			case ActionTriggerAction.AppQuit:
				// Quitting only starts an outward fade with this object's fadeSpeed and fadeColor
				// and raises fAppQuit; no quit call is made in this method.
				MainSystemCore.Instance.setFadeSpeed(fadeSpeed);
				MainSystemCore.Instance.setFadeColor(fadeColor);
				MainSystemCore.Instance.startFade(FadeMode.Out);
				fAppQuit = true;
				break;
			case ActionTriggerAction.SceneChange:
				// An empty scene name skips the slot; the plain variant cancels any fade and only
				// stores sceneChangeName.
				if (actionTriggerActionText[i] == null || actionTriggerActionText[i].Length == 0) {
					continue;
				}
				MainSystemCore.Instance.setFadeCancel(true);
				sceneChangeName = actionTriggerActionText[i];
				continue;
			case ActionTriggerAction.SceneChangeWithFade:
				if (actionTriggerActionText[i] == null || actionTriggerActionText[i].Length == 0) {
					continue;
				}
				// The fade variant stores the same name but starts an outward fade instead of
				// cancelling one.
				MainSystemCore.Instance.setFadeSpeed(fadeSpeed);
				MainSystemCore.Instance.setFadeColor(fadeColor);
				MainSystemCore.Instance.startFade(FadeMode.Out);
				sceneChangeName = actionTriggerActionText[i];
				continue;
			case ActionTriggerAction.GameObjectDispose:
				continue;
			case ActionTriggerAction.DataMapSave:
				continue;
			case ActionTriggerAction.DataMapLoad:
				continue;
			
			// 動作制御
			case ActionTriggerAction.Animation:
				if (animationPlayer == null) {
					continue;
				}
				// Animations do not start while workProcessNumber holds anything other than -1.
				if (workProcessNumber != -1) {
					continue;
				}
				animationPlayer.play((int)actionTriggerActionValue[i], 1f);
				continue;
			case ActionTriggerAction.Animator:
				if (animPlayer == null) {
					continue;
				}
				if (workProcessNumber != -1) {
					continue;
				}
				animPlayer.playSimple((int)actionTriggerActionValue[i]);
				continue;
				
			// サウンド
			case ActionTriggerAction.PlayBGM:
				// The truncated action value indexes audioSource and must be in range; a new BGM
				// stops the previous one and remembers the new source and its current volume in
				// bgmVolume.
				if (audioSource == null) {
					continue;
				}
				if ((int)actionTriggerActionValue[i] < 0 || (int)actionTriggerActionValue[i] >= audioSource.Length) {
					continue;
				}
				if (bgmSound != null) {
					bgmSound.Stop();
				}
				audioSource[(int)actionTriggerActionValue[i]].Play();
				bgmSound = audioSource[(int)actionTriggerActionValue[i]];
				bgmVolume = bgmSound.volume;
				continue;
			case ActionTriggerAction.PlaySE:
				if (audioSource == null) {
					continue;
				}
				if ((int)actionTriggerActionValue[i] < 0 || (int)actionTriggerActionValue[i] >= audioSource.Length) {
					continue;
				}
				// Playing an SE stops nothing; only the last SE source is kept in playSESound.
				audioSource[(int)actionTriggerActionValue[i]].Play();
				playSESound = audioSource[(int)actionTriggerActionValue[i]];
				continue;
			case ActionTriggerAction.StopSound:
				if (audioSource == null) {
					continue;
				}
				if ((int)actionTriggerActionValue[i] < 0 || (int)actionTriggerActionValue[i] >= audioSource.Length) {
					continue;
				}
				// Stops the indexed source only; bgmSound and playSESound keep their references.
				audioSource[(int)actionTriggerActionValue[i]].Stop();
				continue;
			case ActionTriggerAction.PlaySystemBGM:
				continue;
			case ActionTriggerAction.PlaySystemSE:
				continue;
			case ActionTriggerAction.StopSystemSound:
				continue;
			
			// 環境
			case ActionTriggerAction.SetLanguage:
				MainSystemCore.Instance.setLanguage((int)actionTriggerActionValue[i]);
				continue;
			case ActionTriggerAction.SendTouchInfoMS:
				continue;
			case ActionTriggerAction.GameObjectCall:
				continue;
			case ActionTriggerAction.GameObjectChange:
				continue;
			case ActionTriggerAction.GameObjectChangesWithParents:
				continue;
			case ActionTriggerAction.SendTailingObject:
				continue;
			
			// コライダーを対象に集める
			case ActionTriggerAction.AdsorptionCollideObject:
				// Both a collider and a current tailing target are required, though only the
				// collider is moved.
				if (collideObj == null || tailingTargetCurrent == null) {
					continue;
				}
				
				Vector3 vectorColl = collideObj.transform.localPosition - gameObject.transform.localPosition;
				// This is the full 3D length of the local-position difference, the same as
				// vectorColl.magnitude.
				float distColl = Mathf.Sqrt(vectorColl.x*vectorColl.x + vectorColl.y*vectorColl.y + vectorColl.z*vectorColl.z);
				
				// The distance shrinks to 92.5 percent each time this fires, so repeated calls
				// pull the collider in steadily: 10 units become 9.25, then about 8.56.
				distColl = distColl * 0.925f;
				
				// 現在の対象のローカル変換マトリックスを取得して演算し、localPositionでセット
				collideObj.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, collideObj.transform.localPosition.y, gameObject.transform.localPosition.z) + (Matrix4x4.TRS(Vector3.zero, gameObject.transform.localRotation, Vector3.one).MultiplyVector(new Vector3(0, 0, distColl)));
				continue;
			
			case ActionTriggerAction.AttachMessage:
				continue;
			case ActionTriggerAction.AttachMessageDataMap:
				continue;
			}
			
			// Param actions need the param index in range; otherwise the slot does nothing more.
			if (actionTriggerActionParam[i] >= 0 && actionTriggerActionParam[i] < paramSize) {
				switch (actionTriggerAction[i]) {
				case ActionTriggerAction.SetCollideObjectNumber:
					if (collideObj == null) {
						break;
					}
					// Stores whatever index hasGameObject returns for the collider.
					param[actionTriggerActionParam[i]] = GameObjectMGR.Instance.hasGameObject(collideObj);
					break;
				case ActionTriggerAction.SetObjectNumber:
					param[actionTriggerActionParam[i]] = GameObjectMGR.Instance.hasGameObject(gameObject);
					break;
				case ActionTriggerAction.AddValue:
					param[actionTriggerActionParam[i]] += actionTriggerActionValue[i];
					break;
				case ActionTriggerAction.SubValue:
					param[actionTriggerActionParam[i]] -= actionTriggerActionValue[i];
					break;
				case ActionTriggerAction.MulValue:
					param[actionTriggerActionParam[i]] *= actionTriggerActionValue[i];
					break;
				case ActionTriggerAction.DevValue:
					param[actionTriggerActionParam[i]] /= actionTriggerActionValue[i];
					break;
				case ActionTriggerAction.SetValue:
					param[actionTriggerActionParam[i]] = actionTriggerActionValue[i];
					break;
				case ActionTriggerAction.AddDeltaTime:
					param[actionTriggerActionParam[i]] += Time.deltaTime;
					break;
				case ActionTriggerAction.SubDeltaTime:
					// Counting down by frame time clamps at zero, so this step never leaves the
					// param below zero: 0.01 minus a 0.016 frame gives 0.
					param[actionTriggerActionParam[i]] -= Time.deltaTime;
					if (param[actionTriggerActionParam[i]] < 0) {
						param[actionTriggerActionParam[i]] = 0;
					}
					break;
				case ActionTriggerAction.SetDateYear:
					// Calendar values come from the local clock at the moment the trigger fires.
					param[actionTriggerActionParam[i]] = DateTime.Now.Year;
					break;
				case ActionTriggerAction.SetDateMonth:
					param[actionTriggerActionParam[i]] = DateTime.Now.Month;
					break;
				case ActionTriggerAction.SetDateDay:
					param[actionTriggerActionParam[i]] = DateTime.Now.Day;
					break;
				case ActionTriggerAction.SetDateHour:
					param[actionTriggerActionParam[i]] = DateTime.Now.Hour;
					break;
				case ActionTriggerAction.SetDateMinute:
					param[actionTriggerActionParam[i]] = DateTime.Now.Minute;
					break;
				case ActionTriggerAction.SetDateSecond:
					param[actionTriggerActionParam[i]] = DateTime.Now.Second;
					break;
				case ActionTriggerAction.SetGaugeParam:
					// Progress is param divided by the action value and capped at 1 but not at 0:
					// 30 over 120 gives 0.25, and 150 over 120 gives 1; fGaugeProgressChange flags
					// the new value.
					gaugeProgress = (float)(param[actionTriggerActionParam[i]] / actionTriggerActionValue[i]);
					if (gaugeProgress > 1.0f) {
						gaugeProgress = 1.0f;
					}
					fGaugeProgressChange = true;
					break;
				case ActionTriggerAction.SetRandValue:
					// The result spans 0 to the action value without rounding, for example 0 to 6
					// for a value of 6.
					param[actionTriggerActionParam[i]] = (UnityEngine.Random.value) * actionTriggerActionValue[i];
					break;
				case ActionTriggerAction.SetParam:
					// The value must be a valid parameter index other than the target. The
					// value stored at the truncated index is what gets copied.
					if ((int)actionTriggerActionValue[i] < 0 || (int)actionTriggerActionValue[i] >= paramSize) {
						break;
					}
					if ((int)actionTriggerActionValue[i] == actionTriggerActionParam[i]) {
						break;
					}
					param[actionTriggerActionParam[i]] = param[(int)actionTriggerActionValue[i]];
					break;
				case ActionTriggerAction.SetDataMap:
					break;
				}
			}
		}
		
		// Clearing the tailing target only after all slots ran also resets fTailingTargetCancel,
		// so CollideStay slots work again.
		if (fTailingCancel) {
			tailingTargetCurrent = null;
			fTailingTargetCancel = false;
		}
		if (fChangeCancel) {
			changeTargetObject = null;
		}
	}
	
	// TailingTargetの設定
	public void setTailingTarget(GameObject obj)
	{
		// tailingTarget always follows the argument, but tailingTargetCurrent changes only for a
		// non-null object; it is cleared by clearTailingTargetCurrent or by a CollideExit from it.
		tailingTarget = obj;
		if (obj != null) {
			tailingTargetCurrent = obj;
		}
	}
	
	// TailingTargetCancelの設定
	public void setTailingTargetCancel(bool flag)
	{
		// While true, executeActionTrigger skips CollideStay slots.
		fTailingTargetCancel = flag;
	}
	
	// TailingTargetの取得
	public GameObject getTailingTarget()
	{
		return tailingTarget;
	}
	
	// TailingTargetCurrentの取得
	public GameObject getTailingTargetCurrent()
	{
		return tailingTargetCurrent;
	}
	
	// TailingTargetCurrentのクリア
	public void clearTailingTargetCurrent()
	{
		tailingTargetCurrent = null;
	}
		
	// パラメータ群取得
	public double[] getParam()
	{
		// Returns the live array, so writes by callers change the values that conditions and
		// actions read.
		return param;
	}
	public int getPopUpState {
		get {
			return fPopUp;
		}
	}

	public TextBox getTextBox {
		get {
			return textBox;
		}
	}

	private int getResultOffset()
	{
		return resultOffset;
	}
	private float getValue(char[] str, int offset)
	{
		// resultOffset is reset first, so a failed scan leaves -1 for getResultOffset.
		resultOffset = -1;
		if (str == null || str.Length == 0 || offset >= str.Length) {
			return 0.0f;
		}
		
		string work = string.Empty;
		bool isTopChar = false;
		// Skips leading non-number characters and returns 0 if ']' comes before any digit, then
		// collects digits, '.' and '-' and parses them at the first other character, storing its
		// position; a number running to the array's end returns 0 with resultOffset -1, and "[x
		// 12.5]" from 0 gives 12.5 with resultOffset 7.
		while (offset < str.Length) {
			if (!isTopChar && str[offset] == ']') {
				return 0.0f;
			}
			if (str[offset] >= '0' && str[offset] <= '9' || str[offset] == '.' || str[offset] == '-') {
				work += str[offset ++];
				isTopChar = true;
				continue;
			}
			if (!isTopChar) {
				offset ++;
				continue;
			}
			if (work.Length > 0) {
				resultOffset = offset;
				return float.Parse(work);
			}
			
			return 0.0f;
		}
		
		return 0.0f;
	}

	private string getWord(char[] str, int offset)
	{
		resultOffset = -1;
		if (str == null || str.Length == 0 || offset >= str.Length) {
			return string.Empty;
		}
		// A ']' right at the start means an empty word.
		if (str[offset] == ']') {
			return string.Empty;
		}
		
		string work = string.Empty;
		bool isTopChar = false;
		// Skips other characters, then collects a run of ASCII letters, digits, '-', '_', '.', '/'
		// or any character above 255; a ']' before the word yields empty, a word ending at the
		// array's end returns empty with resultOffset -1, and "a b]" from 2 gives "b" with
		// resultOffset 3.
		while (offset < str.Length) {
			if (((str[offset] >= 'A' && str[offset] <= 'Z') ||
	             (str[offset] >= 'a' && str[offset] <= 'z') ||
	             (str[offset] >= '0' && str[offset] <= '9') ||
	             (str[offset] == '-' || str[offset] == '_' || str[offset] == '.' || str[offset] == '/' || str[offset] > 255)) &&
				str[offset] != 12288 /* 12288:全角空白（半角空白と文字コード違う為、除外） */) {
				work += str[offset ++];
				isTopChar = true;
				continue;
			}
			if (!isTopChar) {
				if (str[offset] == ']') {
					return string.Empty;
				}
				offset ++;
				continue;
			}
			if (work.Length > 0) {
				resultOffset = offset;
				return work;
			}
			
			return string.Empty;
		}
		
		return string.Empty;
	}
	
	// コマンド群テーブル取得
	public static string[] getCommandTitleNameAll {
		get {
			return commTitleTbl;
		}
	}
	
	// コマンド名取得
	public static string getCommandName(int num)
	{
		// Out-of-range numbers give null rather than throwing.
		if (num < 0 || num >= commTbl.Length) {
			return null;
		}
		return commTbl[num];
	}
	
	// コマンドタイトル名取得
	public static string getCommandTitleName(int num)
	{
		if (num < 0 || num >= commTitleTbl.Length) {
			return null;
		}
		return commTitleTbl[num];
	}
	
	// コマンドタイトル名から番号検索
	public static int getCommandTitleNameNumber(string name)
	{
		if (name == null || name.Length == 0) {
			return -1;
		}
		// Matching is exact and case-sensitive, the first matching entry wins, and -1 means not
		// found.
		for (int i = 0; i < commTitleTbl.Length; i ++) {
			if (commTitleTbl[i].Equals(name)) {
				return i;
			}
		}
		return -1;
	}
	
	// コマンドから番号検索
	public static int getCommandNumber(string command)
	{
		if (command == null || command.Length == 0) {
			return -1;
		}
		char[] chArr = command.ToCharArray();
		if (chArr == null || chArr.Length == 0) {
			return -1;
		}
		
		// Takes the characters after the first "comm:" up to the next space and looks them up in
		// commTbl, so "x comm:jump 3" yields "jump"; text without the marker leaves an empty
		// command, which matches only an empty table entry.
		string identifier = "comm:";
		bool isTopChar = false;
		command = string.Empty;
		for (int i = 0; i < chArr.Length; i ++) {
			if (!isTopChar) {
				if (i + identifier.Length <= chArr.Length && (new string(chArr, i, identifier.Length)).Equals(identifier)) {
					isTopChar = true;
					// Moves past the rest of the marker; the loop's own increment steps over its
					// last character.
					i += (identifier.Length - 1);
				}
				continue;
			}
			if (chArr[i] == ' ') {
				break;
			}
			command += chArr[i];
		}
		
		for (int i = 0; i < commTbl.Length; i ++) {
			if (command.Equals(commTbl[i])) {
				return i;
			}
		}
		
		return -1;
	}
	
	// メッセージシステム-アバター-リスト取得
	public static List<Dictionary<string, object>> getDemandAvatarList {
		get {
			return demandAvatarList;
		}
	}
	
	// デマンドアバター-リストに追加
	public static void addDemandAvatar(string name, Vector3 vec, string type, string target)
	{
		// Only the name is required, and duplicates are allowed.
		if (name == null || name.Length == 0) {
			return;
		}
		
		// リストに追加
			Dictionary<string, object> unit = new Dictionary<string, object>();
			// removeDemandAvatar reads the "name" key, so the key spellings here must stay as
			// written.
			unit.Add("vector", vec);
			unit.Add("name", name);
			unit.Add("type", type);
			unit.Add("targetCamera", target);
			
			demandAvatarList.Add(unit);
	}
	
	// デマンドアバターリストから削除
	public static void removeDemandAvatar(string name)
	{
		// Removes only the first entry with a matching name.
		for (int i = 0; i < demandAvatarList.Count; i ++) {
			if (demandAvatarList[i]["name"].ToString().Equals(name)) {
				demandAvatarList.RemoveAt(i);
				break;
			}
		}
	}
	
	// メッセージシングルトン-アバター-リスト取得
	public static List<Dictionary<string, object>> getAvatarObjectList {
		get {
			return avatarObjectList;
		}
	}
	
	// アバターオブジェクト-リストに追加
	public static void addAvatarObject(GameObject obj, string name, string displayName, string type, bool fAutoRelease = true)
	{
		if (obj == null || name == null || name.Length == 0) {
			return;
		}
		
		// Each entry starts with the same motion and display flags stored as strings;
		// initializeAvatarObject restores them later, apart from "build" and "autoRelease", which
		// it leaves alone.
		Dictionary<string, object> unit = new Dictionary<string, object>();
		unit.Add("gameObj", obj);
		unit.Add("name", name);
		unit.Add("type", type);
		unit.Add("displayName", displayName);

		unit.Add("motion", "Idle");
		unit.Add("motionOld", "Idle");
		unit.Add("motionStatus", "play");
		unit.Add("motionLoop", "false");
		unit.Add("equip", "true");
		unit.Add("eye", "true");
		unit.Add("mouth", "false");
		unit.Add("emotion", "normal");
		unit.Add("update", "true");
		unit.Add("build", "true");
		// removeAllAvatarObject compares this string against "true".
		if (fAutoRelease) {
			unit.Add("autoRelease", "true");
		} else {
			unit.Add("autoRelease", "false");
		}
		
		// 重複登録防止
		foreach (Dictionary<string, object> data in avatarObjectList) {
			if (name.Equals(data["name"])) {
				avatarObjectList.Remove(data);
				break;
			}
		}

		avatarObjectList.Add(unit);
	}
	
	// アバターオブジェクトリストのパラメータ初期化
	public static void initializeAvatarObject(GameObject obj)
	{
		// Looks up by GameObject, not by name, and does nothing for unregistered objects.
		int num = hasAvatarObject(obj);
		if (num == -1) {
			return;
		}
		
		avatarObjectList[num]["motion"] = "Idle";
		avatarObjectList[num]["motionOld"] = "Idle";
		avatarObjectList[num]["motionStatus"] = "play";
		avatarObjectList[num]["motionLoop"] = "false";
		avatarObjectList[num]["equip"] = "true";
		avatarObjectList[num]["eye"] = "true";
		avatarObjectList[num]["mouth"] = "false";
		avatarObjectList[num]["emotion"] = "normal";
		avatarObjectList[num]["update"] = "true";
	}
	
	// 登録されたアバターオブジェクト検索
	public static int hasAvatarObject(GameObject obj)
	{
		if (obj == null) {
			return -1;
		}
		
		for (int i = 0; i < avatarObjectList.Count; i ++) {
			GameObject unitObj = avatarObjectList[i]["gameObj"] as GameObject;
			// Entries whose object has been destroyed compare equal to null under Unity's rules
			// and are skipped.
			if (unitObj == null) {
				continue;
			}
			if (unitObj.Equals(obj)) {
				return i;
			}
		}
		
		return -1;
	}
	
	// 登録された名前でアバターオブジェクト検索
	public static int hasAvatarObject(string name)
	{
		if (name == null || name.Length == 0) {
			return -1;
		}
		
		for (int i = 0; i < avatarObjectList.Count; i ++) {
			// Name lookup returns the first match.
			if (avatarObjectList[i]["name"].ToString().Equals(name)) {
				return i;
			}
		}
		
		return -1;
	}
	
	// 登録されたアバターオブジェクトの取得
	public static GameObject getAvatarGameObject(int num)
	{
		if (num < 0 || num >= avatarObjectList.Count) {
			return null;
		}
		
		return avatarObjectList[num]["gameObj"] as GameObject;
	}
	
	// 登録されたアバターオブジェクトの解除
	public static void removeAvatarObject(GameObject obj)
	{
		int num = hasAvatarObject(obj);
		if (num == -1) {
			return;
		}
		avatarObjectList.RemoveAt(num);
	}
	
	// 名前で登録されたアバターオブジェクトを解除
	public static void removeAvatarObject(string name)
	{
		int num = hasAvatarObject(name);
		if (num == -1) {
			return;
		}
		avatarObjectList.RemoveAt(num);
	}
	
	// アバターオブジェクトを非表示にする
	public static void removeAllAvatarObject()
	{
		// Each pass handles one entry, then restarts from the top by recursion: an auto-release
		// entry is destroyed and removed, and an active kept entry is deactivated. Passes stop
		// when nothing changes, so two auto-release avatars and one active kept avatar take four
		// calls.
		bool fStart = false;
		for (int i = 0; i < getAvatarObjectList.Count; i ++) {
			if (getAvatarObjectList[i]["autoRelease"].ToString().Equals("true")) {
				// オートリリースされるアバターを消滅させる
				GameObject unitObj = getAvatarObjectList[i]["gameObj"] as GameObject;
				// Unity defers Destroy to the end of the frame, but the entry leaves the list
				// immediately.
				UnityEngine.Object.Destroy(unitObj);
				getAvatarObjectList.RemoveAt(i);
				fStart = true;
				break;
			}
			else {
				// オートリリースされないアバターを非表示にする
				GameObject unitObj = getAvatarObjectList[i]["gameObj"] as GameObject;
				if (unitObj != null) {
					if (unitObj.activeInHierarchy) {
						unitObj.SetActive(false);
						fStart = true;
						break;
					}
				}
			}
		}
		if (fStart) {
			removeAllAvatarObject();
		}
	}

	// 拡張命令-リスト取得
	public static List<Dictionary<string, object>> getExtensionCommandList {
		get {
			return extensionCommandList;
		}
	}
	
	// 拡張命令-リストに追加
	public static void addExtensionCommand(string type, string attribute, string[] param)
	{
		// All three arguments must be non-empty; duplicate type and attribute pairs are allowed,
		// and hasExtensionCommand returns the first.
		if (type == null || type.Length == 0 || attribute == null || attribute.Length == 0 || param == null || param.Length == 0) {
			return;
		}
		
		Dictionary<string, object> unit = new Dictionary<string, object>();
		unit.Add("type", type);
		unit.Add("attribute", attribute);
		unit.Add("param", param);
		
		extensionCommandList.Add(unit);
	}
	
	// 拡張命令リストから検索
	public static int hasExtensionCommand(string type, string attribute)
	{
		if (type == null || type.Length == 0 || attribute == null || attribute.Length == 0) {
			return -1;
		}
		
		for (int i = 0; i < extensionCommandList.Count; i ++) {
			if (extensionCommandList[i]["type"].ToString().Equals(type) && extensionCommandList[i]["attribute"].ToString().Equals(attribute)) {
				return i;
			}
		}
		
		return -1;
	}
	
	// 拡張命令リストから削除
	public static void removeExtensionCommand(int num)
	{
		// Invalid indexes are ignored, so the -1 from hasExtensionCommand can be passed straight
		// in.
		if (num < 0 || num >= extensionCommandList.Count) {
			return;
		}
		extensionCommandList.RemoveAt(num);
	}
	
	// 拡張命令リストクリア
	public static void clearExtensionCommand()
	{
		extensionCommandList.Clear();
	}
	
	// メッセージストップフラグの取得
	protected bool isMessageStop {
		get {
			return fMessageStop;
		}
	}
	
	// メッセージストップフラグの設定
	public void setMessageStop(bool flag)
	{
		fMessageStop = flag;
		// Releasing the stop also sets fTextStatus back to Run; setting the flag to true leaves
		// the status unchanged.
		if (!fMessageStop) {
			fTextStatus = TextBoxSatus.Run;
		}
	}
	
	// メッセージシステムのハンドル取得
	protected MessageSystem getMessageSystemHandle(GameObject obj)
	{
		// Searches upward starting at the parent, not the object itself, and returns the nearest
		// ancestor's MessageSystem or null at the root.
		if (obj == null || obj.transform.parent == null) {
			return null;
		}
		MessageSystem ms = (obj as GameObject).transform.parent.gameObject.GetComponent<MessageSystem>();
		if (ms == null) {
			return getMessageSystemHandle(obj.transform.parent.gameObject);
		}
		return ms;
	}
	
	// 名前で特定するメッセージシステムのハンドル取得
	private MessageSystem getMessageSystemHandle(string name)
	{
		if (name == null || name.Length == 0) {
			return null;
		}
		
		GameObject obj = null;
		// Tries GameObjectMGR's absolute name lookup first and falls back to findGameObject;
		// unlike the GameObject overload, the MessageSystem must sit on the found object itself.
		int num = GameObjectMGR.Instance.hasGameObjectAbsolute(name, GameObjectKind.None);
		obj = GameObjectMGR.Instance.getGameObject(num);
		if (obj == null) {
			obj = GameObjectMGR.Instance.findGameObject(name);
		}
		
		if (obj == null) {
			return null;
		}
		MessageSystem ms = obj.GetComponent<MessageSystem>();
		if (ms == null) {
			return null;
		}
		return ms;
	}
	
	// メッセージシステム文章送り
	private void setMessageAuto(string name, bool flag, float waitTime = -1)
	{
		// The setters below share one pattern: a named window first, then, if the name is null or
		// unresolved, the nearest MessageSystem above this object, and nothing happens if neither
		// exists.
		MessageSystem ms = null;
		if (name != null) {
			ms = getMessageSystemHandle(name);
		}
		if (ms == null) {
			ms = getMessageSystemHandle(gameObject);
		}
		if (ms == null) {
			return;
		}
		
		ms.setAutoText(flag, waitTime);
	}
	
	// メッセージシステム削除処理
	private void setMessageDestroy(string name, bool flag)
	{
		MessageSystem ms = null;
		if (name != null) {
			ms = getMessageSystemHandle(name);
		}
		if (ms == null) {
			ms = getMessageSystemHandle(gameObject);
		}
		if (ms == null) {
			return;
		}
		ms.setMessageDestroy(flag);
	}
	
	// メッセージシステム文字送り禁止設定
	private void setMessageSkipProhibition(string name, bool flag)
	{
		MessageSystem ms = null;
		if (name != null) {
			ms = getMessageSystemHandle(name);
		}
		if (ms == null) {
			ms = getMessageSystemHandle(gameObject);
		}
		if (ms == null) {
			return;
		}
		ms.setMessageSkipProhibition(flag);
	}

	private bool isMessageSkipProhibition {
		get {
			// With no MessageSystem above this object, skipping is reported as not prohibited.
			MessageSystem ms = getMessageSystemHandle(gameObject);
			if (ms == null) {
				return false;
			}
			return ms.isMessageSkipProhibition();
		}
	}
	
	// メッセージシステム-文字送り速度設定
	protected void setMessageSpeed(string name, float spd)
	{
		MessageSystem ms = null;
		if (name != null) {
			ms = getMessageSystemHandle(name);
		}
		if (ms == null) {
			ms = getMessageSystemHandle(gameObject);
		}
		if (ms == null) {
			return;
		}
		ms.setSpeed(spd);
	}
	
	// メッセージシステム-文字送り速度取得
	protected float getMessageSpeed {
		get {
			// Returns 0 when no MessageSystem is found above this object.
			MessageSystem ms = getMessageSystemHandle(gameObject);
			if (ms == null) {
				return 0.0f;
			}
			return ms.getSpeed;
		}
	}
	
	// メッセージシステム-ウインドウ深度設定
	protected void setMessageWindowLayer(string name, int layer)
	{
		MessageSystem ms = null;
		if (name != null) {
			ms = getMessageSystemHandle(name);
		}
		if (ms == null) {
			ms = getMessageSystemHandle(gameObject);
		}
		if (ms == null) {
			return;
		}
		
		ms.setDepth(layer, false);
	}
	
	// メッセージシステム-ウインドウ位置アンカー
	protected void setMessageWindowAnchor(string name, int anchor)
	{
		// Only anchors 0 and 1 are accepted, and other values return before any lookup.
		if (anchor < 0 || anchor > 1) {
			return;
		}
		
		MessageSystem ms = null;
		if (name != null) {
			ms = getMessageSystemHandle(name);
		}
		if (ms == null) {
			ms = getMessageSystemHandle(gameObject);
		}
		if (ms == null) {
			return;
		}
		
		ms.setWindowAnchor(anchor);
	}
	
	// メッセージシステム-ウインドウ位置設定
	protected void setMessageWindowPosition(string name, Vector3 vec)
	{
		MessageSystem ms = null;
		if (name != null) {
			ms = getMessageSystemHandle(name);
		}
		if (ms == null) {
			ms = getMessageSystemHandle(gameObject);
		}
		if (ms == null) {
			return;
		}
		
		ms.setPosition(vec);
	}
	
	// メッセージシステム-ウインドウ位置に現在位置の加算
	protected void addMessageWindowPosition(string name, Vector3 vec)
	{
		MessageSystem ms = null;
		if (name != null) {
			ms = getMessageSystemHandle(name);
		}
		if (ms == null) {
			ms = getMessageSystemHandle(gameObject);
		}
		if (ms == null) {
			return;
		}
		
		// Passes the vector as an offset to addPosition instead of replacing the position as
		// setMessageWindowPosition does.
		ms.addPosition(vec);
	}
}
}
