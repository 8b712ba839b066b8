/*
 * Lifecycle, display and touch handling for a linked object action component. Awake removes a
 * "(Clone)" suffix from the object's name, stops its audio, calls initializeData and records the
 * NGUI position. Start runs initializeAsync as a coroutine. end() stores the call objects, close()
 * destroys the object and fires the dispose trigger, and OnDestroy unregisters the object and
 * passes the stored call objects to MainSystemCore. The rest of the class turns numbers into
 * padded or time strings, handles NGUI touches, gets and sets colors on whichever renderer the
 * object has, and prints text box messages one character at a time.
 */
using UnityEngine;
using System;
using App;

namespace BriveRel
{
	// 基本的な連動オブジェクトアクション.
	public partial class OtherObjectActionCore : MonoBehaviour
	{
		/// <summary>
		/// アイコンの移動ステータスを設定. ""を指定すると無効化.
		/// </summary>
		/// <param name="sourceName">Source name.</param>
		/// <param name="slotName">Slot name.</param>
		public void setIconMoveStatus(string sourceName, string slotName)
		{	// アイコンの移動ステータスがオンのとき.
			// Only Move-type icons act. The names are stored before the lookup, even when the
			// lookup then fails.
			if (iconType == IconMoveAndSetType.Move) {
				iconSourceName = sourceName;
				iconSlotName = slotName;
				// Binding happens once. After iconSourceObject is set, later calls only overwrite
				// the stored names.
				if (iconSourceObject == null) {
					if (iconSourceName != null && iconSourceName.Length > 0 && iconSlotName != null && iconSlotName.Length > 0) {
						GameObject source = null;
						// Each name is first resolved by absolute name through the manager's
						// registry handle, and findGameObject is the fallback when that gives
						// null.
						int h = GameObjectMGR.Instance.hasGameObjectAbsolute(iconSourceName, GameObjectKind.None);
						source = GameObjectMGR.Instance.getGameObject(h);
						// 保存を行うオブジェクトがない場合.
						if (source == null) {
							source = GameObjectMGR.Instance.findGameObject(iconSourceName);
						}
						GameObject slot = null;
						h = GameObjectMGR.Instance.hasGameObjectAbsolute(iconSlotName, GameObjectKind.None);
						slot = GameObjectMGR.Instance.getGameObject(h);
						// 保存を行うオブジェクトがない場合.
						if (slot == null) {
							slot = GameObjectMGR.Instance.findGameObject(iconSlotName);
						}
						// 移動を行うオブジェクトと保存場所がある場合.
						if (source != null && slot != null) {
							OtherObjectAction oSource = source.GetComponent<OtherObjectAction>();
							OtherObjectAction oSlot = slot.GetComponent<OtherObjectAction>();
							// 移動を行うオブジェクトとセットを行うオブジェクトの状態が適切な場合.
							if (oSource != null && oSlot != null && !oSlot.iconSlotSet) {
								iconSourceObject = source;
								iconSettingSlot = slot;
								// 移動オブジェクトと同じ属性にします.
								dragScale = oSource.dragScale;
								dragPopUp = oSource.dragPopUp;
								dragPopUpWaitTime = oSource.dragPopUpWaitTime;
								fIconReturnMove = oSource.fIconReturnMove;
								iconMoveTime = oSource.iconMoveTime;
								scaleTemp = source.transform.localScale;
								transform.localScale = iconSourceObject.transform.localScale;
								// The icon starts on the slot, and iconTouchPosTemp records that
								// spot as its starting point.
								transform.position = iconSettingSlot.transform.position;
								iconTouchPosTemp = transform.position;
								oSlot.iconSlotSet = true;
								// The processing steps and touch mode get fixed values. touchCheck
								// 16 lacks bit 0x80, so onNGUIButton's touch dispatch does not run
								// for this icon.
								iconMoveProc = 3;
								dragPopUpProc = 3;
								touchCheck = 16;
								touchControl = TouchControl.ActionSrideHV;
								if (oSource.iconSourceDisable) {
									source.SetActive(false);
								}
							}
						}
					}
					// Reached on an empty or null name, a missing object, a missing component or a
					// taken slot; end() then marks the object for closing with no call objects.
					if (iconSourceObject == null) {
						end();
					}
				}
			}
		}

		/// <summary>
		/// Adds localPosition up the parent chain and stops below the first parent that has a
		/// Camera or UIRoot, whose own position is left out. Example: an object at (1,2,0) under a
		/// parent at (10,0,0) whose parent has a UIRoot gives (11,2,0). The sum ignores parent
		/// rotation and scale.
		/// </summary>
		Vector3 getCallerPosition(GameObject obj)
		{	if (obj == null) {
				return Vector3.zero;
			}
			Vector3 pos = obj.transform.localPosition;
			if (obj.transform.parent != null) {
				UnityEngine.Camera cam = obj.transform.parent.gameObject.GetComponent<Camera>();
				if (cam != null) {
					return pos;
				}
				UIRoot ui = obj.transform.parent.gameObject.GetComponent<UIRoot>();
				if (ui != null) {
					return pos;
				}
				pos += getCallerPosition(obj.transform.parent.gameObject);
			}
			return pos;
		}
		
		void Awake()
		{	// (Clone)を切り離す場合はここに処理を追加します.
			// Searches backward, so the name is cut at the last "(Clone)" and everything from it
			// on is dropped; "Enemy(Clone)" becomes "Enemy". Names shorter than the marker skip
			// the loop.
			string findS = "(Clone)";
			char[] findC = gameObject.name.ToCharArray();
			if (findC != null) {
				for(int i = findC.Length - findS.Length; i >= 0; i--) {
					if(i + findS.Length > findC.Length) {
						continue;
					}
					if(new string(findC, i, findS.Length).Equals(findS)) {
						gameObject.name = gameObject.name.Substring(0, i);
						break;
					}
				}
			}
			// Turns popupSpeed into its reciprocal. Awake runs once per object, so this happens
			// once, and a zero speed becomes infinity.
			popupSpeed = 1.0f / popupSpeed;
			// ホットツィーン系オブジェクト以外は、音を停止.
			if (objectKind != GameObjectKind.Camera && objectKind != GameObjectKind.Ground && objectKind != GameObjectKind.UIEmpty) {
				// Camera, Ground and UIEmpty kinds keep their sounds; every other kind stores its
				// AudioSource components and stops each one.
				audioSource = gameObject.GetComponents<AudioSource>();
				foreach(AudioSource aS in audioSource) {
					aS.Stop();
				}
			}
			// 共通データを初期化.
			initializeData();

			// nguiPos is recorded only when positionClear is false and the object is a
			// non-text-box NGUI component.
			if (!positionClear) {
				if (objectKind != GameObjectKind.TextBox && isNGUIComponent) {
					nguiPos = transform.localPosition;
				}
			}
		}
		
		string getDisplayString(double param)
		{	string baseP = digit.ToString();
			char[] baseC = baseP.ToCharArray();
			int[] dispDigit = new int[2];
			int iDigit = 0;
			for(int i = 0; i < baseC.Length; i++) {
				if(baseC[i] == '.') {
					iDigit++;
				} else {
					dispDigit[iDigit] = int.Parse(baseC[i].ToString());
				}
			}
			string str = String.Empty;
			int m = 0;
			int h = 0;
			// A nonzero fraction width takes this branch. The value becomes text, the characters
			// on each side of '.' are counted, the integer part is padded and the fraction is
			// trimmed or padded.
			if(dispDigit[1] > 0) {
				if(displayDataDispType == ActionTriggerDispType.TimeMinute) {
					// The time modes split the value into units with MESSAGE_COMMAND_MAX as the
					// divisor, and TimeHour first removes whole 3600 blocks. Only the remainder is
					// formatted here; the units are prefixed at the end.
					m = (int)(param / MESSAGE_COMMAND_MAX);
					str = (param - m * MESSAGE_COMMAND_MAX).ToString();
				} else if (displayDataDispType == ActionTriggerDispType.TimeHour) {
					double time = param;
					h = (int)(time / 3600);
					time -= h * 3600;
					m = (int)(time / MESSAGE_COMMAND_MAX);
					time -= m * MESSAGE_COMMAND_MAX;
					str = time.ToString();
				} else {
					str = param.ToString();
				}
				char[] strC = str.ToCharArray();
				int[] strDigit = new int[2];
				int iStr = 0;
				// Counts characters before and after the decimal point. A leading minus sign
				// counts toward the integer part.
				for(int i = 0; i < strC.Length; i++) {
					if(strC[i] == '.') {
						iStr++;
					} else {
						strDigit[iStr]++;
					}
				}
				// 小数点が存在しない場合.
				if(strDigit[1] == 0) {
					// With no decimal point the text is cut to a whole number, and the branch
					// further down adds '.' and as many zeros as the fraction width.
					str = ((int)double.Parse(str)).ToString();
				}
				if(strDigit[0] > dispDigit[0]) {
					str.Substring(0, strDigit[0] - dispDigit[0]);
				} else if(strDigit[0] < dispDigit[0] && displayDataDispType != ActionTriggerDispType.None) {
					// Left-pads the integer part to the integer width: zeros for Zero and the time
					// modes, spaces for the others, nothing for None. Example: widths {3,2}, Zero
					// mode, 5.5 gives "005.5" here and then "005.50".
					int setStr = dispDigit[0] - strDigit[0];
					for(int StrD = 0; StrD < setStr; StrD++) {
						if(displayDataDispType == ActionTriggerDispType.Zero || displayDataDispType == ActionTriggerDispType.TimeMinute || displayDataDispType == ActionTriggerDispType.TimeHour) {
							str = "0" + str;
						} else {
							str = " " + str;
						}
					}
				}
				// 小数部が存在する場合.
				if(strDigit[1] > 0) {
					if(strDigit[1] > dispDigit[1]) {
						string backT = String.Empty;
						char[] backC = str.ToCharArray();
						// Drops the extra fraction characters from the end: "1.2345" with fraction
						// width 2 becomes "1.23".
						for(int j = 0; j < backC.Length - (strDigit[1] - dispDigit[1]); j++) {
							backT += backC[j];
						}
						str = backT;
					} else if(strDigit[1] < dispDigit[1] && displayDataDispType != ActionTriggerDispType.None) {
						int setStr = dispDigit[1] - strDigit[1];
						for(int StrD = 0; StrD < setStr; StrD++) {
							str += "0";
						}
					}
				} else {
					str += ".";
					for(int j = 0; j < dispDigit[1]; j++) {
						str += "0";
					}
				}
			} else {
				// Without a fraction width the value is truncated to an integer and left-padded to
				// (int)digit characters. Example: digit 4, Zero mode, 42.9 gives "0042".
				if(displayDataDispType == ActionTriggerDispType.TimeMinute) {
					m = (int)(param / MESSAGE_COMMAND_MAX);
					str = ((int)(param - m * MESSAGE_COMMAND_MAX)).ToString();
				} else if (displayDataDispType == ActionTriggerDispType.TimeHour) {
					double time = param;
					h = (int)(time / 3600);
					time -= h * 3600;
					m = (int)(time / MESSAGE_COMMAND_MAX);
					time -= m * MESSAGE_COMMAND_MAX;
					str = ((int)time).ToString();
				} else {
					str = ((int)param).ToString();
				}
				if(str.Length > digit) {
					str.Substring(0, str.Length - (int)digit);
				} else if(str.Length < digit && displayDataDispType != ActionTriggerDispType.None) {
					int setStr = (int)digit - str.Length;
					for(int StrD = 0; StrD < setStr; StrD++) {
						if(displayDataDispType == ActionTriggerDispType.Zero || displayDataDispType == ActionTriggerDispType.TimeMinute || displayDataDispType == ActionTriggerDispType.TimeHour) {
							str = "0" + str;
						} else {
							str = " " + str;
						}
					}
				}
			}
			// Time modes prefix minutes (mod MESSAGE_COMMAND_MAX) and, for TimeHour, hours (mod
			// 100), each zero-padded to two characters when it has one digit.
			if(displayDataDispType == ActionTriggerDispType.TimeMinute) {
				m = m % MESSAGE_COMMAND_MAX;
				str = m.ToString() + ":" + str;
				if(m.ToString().Length == 1) {
					str = "0" + str;
				}
			} else if(displayDataDispType == ActionTriggerDispType.TimeHour) {
				m = m % MESSAGE_COMMAND_MAX;
				str = m.ToString() + ":" + str;
				if(m.ToString().Length == 1) {
					str = "0" + str;
				}
				h = h % 100;
				str = h.ToString() + ":" + str;
				if(h.ToString().Length == 1) {
					str = "0" + str;
				}
			}
			return str;
		}
		
		/// <summary>
		/// A long-valued version of getDisplayString that uses integer arithmetic and a fixed 60 as
		/// the minute divisor.
		/// </summary>
		string getDisplayStringLong(long param)
		{	string baseP = digit.ToString();
			char[] baseC = baseP.ToCharArray();
			int[] dispDigit = new int[2];
			int iDigit = 0;
			for(int i = 0; i < baseC.Length; i++) {
				if(baseC[i] == '.') {
					iDigit++;
				} else {
					dispDigit[iDigit] = int.Parse(baseC[i].ToString());
				}
			}
			string str = String.Empty;
			long m = 0;
			long h = 0;
			if(dispDigit[1] > 0) {
				if(displayDataDispType == ActionTriggerDispType.TimeMinute) {
					// With the divisor 60, TimeMinute on 125 gives m = 2 and the remainder "5".
					m = param / 60;
					str = (param - m * 60).ToString();
				} else if (displayDataDispType == ActionTriggerDispType.TimeHour) {
					long time = param;
					h = time / 3600;
					time -= h * 3600;
					m = time / 60;
					time -= m * 60;
					str = time.ToString();
				} else {
					str = param.ToString();
				}
				char[] strC = str.ToCharArray();
				int[] strDigit = new int[2];
				int iStr = 0;
				for(int i = 0; i < strC.Length; i++) {
					if(strC[i] == '.') {
						iStr++;
					} else {
						strDigit[iStr]++;
					}
				}
				// 小数点が存在しない場合.
				if(strDigit[1] == 0) {
					str = param.ToString();
				}
				if(strDigit[0] > dispDigit[0]) {
					str.Substring(0, strDigit[0] - dispDigit[0]);
				} else if(strDigit[0] < dispDigit[0] && displayDataDispType != ActionTriggerDispType.None) {
					int setStr = dispDigit[0] - strDigit[0];
					for(int StrD = 0; StrD < setStr; StrD++) {
						if(displayDataDispType == ActionTriggerDispType.Zero || displayDataDispType == ActionTriggerDispType.TimeMinute || displayDataDispType == ActionTriggerDispType.TimeHour) {
							str = "0" + str;
						} else {
							str = " " + str;
						}
					}
				}
				// 小数部が存在する場合.
				if(strDigit[1] > 0) {
					if(strDigit[1] > dispDigit[1]) {
						string backT = String.Empty;
						char[] backC = str.ToCharArray();
						for(int j = 0; j < backC.Length - (strDigit[1] - dispDigit[1]); j++) {
							backT += backC[j];
						}
						str = backT;
					} else if(strDigit[1] < dispDigit[1] && displayDataDispType != ActionTriggerDispType.None) {
						int setStr = dispDigit[1] - strDigit[1];
						for(int StrD = 0; StrD < setStr; StrD++) {
							str += "0";
						}
					}
				} else {
					str += ".";
					for(int j = 0; j < dispDigit[1]; j++) {
						str += "0";
					}
				}
			} else {
				if(displayDataDispType == ActionTriggerDispType.TimeMinute) {
					m = param / 60;
					str = (param - m * 60).ToString();
				} else if (displayDataDispType == ActionTriggerDispType.TimeHour) {
					// Example in TimeHour mode: 3725 gives h = 1, then 125 remains, m = 2, and 5
					// remains, which becomes "05" when digit is 2.
					long time = param;
					h = time / 3600;
					time -= h * 3600;
					m = time / 60;
					time -= m * 60;
					str = time.ToString();
				} else {
					str = ((int)param).ToString();
				}
				if(str.Length > digit) {
					str.Substring(0, str.Length - (int)digit);
				} else if(str.Length < digit && displayDataDispType != ActionTriggerDispType.None) {
					int setStr = (int)digit - str.Length;
					for(int StrD = 0; StrD < setStr; StrD++) {
						if(displayDataDispType == ActionTriggerDispType.Zero || displayDataDispType == ActionTriggerDispType.TimeMinute || displayDataDispType == ActionTriggerDispType.TimeHour) {
							str = "0" + str;
						} else {
							str = " " + str;
						}
					}
				}
			}
			if(displayDataDispType == ActionTriggerDispType.TimeMinute) {
				m = m % 60;
				str = m.ToString() + ":" + str;
				if(m.ToString().Length == 1) {
					str = "0" + str;
				}
			} else if(displayDataDispType == ActionTriggerDispType.TimeHour) {
				// Continuing the 3725 example: "05" becomes "02:05" and then "01:02:05". Hours
				// wrap at 100, so 360000 seconds show as "00".
				m = m % 60;
				str = m.ToString() + ":" + str;
				if(m.ToString().Length == 1) {
					str = "0" + str;
				}
				h = h % 100;
				str = h.ToString() + ":" + str;
				if(h.ToString().Length == 1) {
					str = "0" + str;
				}
			}
			return str;
		}

		//! NGUIボタンが押しっぱなしかを調査します.
		public virtual bool isNGUIButtonPress
		{
			get
			{	return false;
			}
		}
		

		/// <summary>
		/// Both flags are set on every press, but the dispatch runs only when touchCheck has bit
		/// 0x80 set.
		/// </summary>
		public void onNGUIButton()
		{	fNGUIButton = true;
			fNGUITrigger = true;

			MainSystemCore.debugPrint("onNGUIButton");
			// 行動制御がタッチによるものであれば.
			if(((int)touchCheck & 0x80) != 0) {
				bool fSE = false;
				switch(touchControl) {
				case TouchControl.ActionStop:
					// ActionStop runs the Touch command at once and has no idle check, unlike the
					// other cases.
					setExecuteCommand(ExecuteCauseAction.Touch);
					GameObjectMGR.Instance.setTouchObject(true);
					fSE = true;
					break;
				case TouchControl.ActionZoom:
					// Zoom, Animation and Animator start only when workProcessNumber is -1, then
					// set it to 0, so a press while one is running does nothing.
					if(workProcessNumber != -1) break;
					workProcessNumber = 0;
					GameObjectMGR.Instance.setTouchObject(true);
					fSE = true;
					break;

				case TouchControl.ActionAnimation:
					if(workProcessNumber != -1) break;
					if(animationPlayer == null) break;
					if(animationPlayer.isPlaying()) break;
					if(animSequenceNumber == null || animSequenceNumber.Length == 0) break;
					workProcessNumber = 0;
					animSequenceCurrent = 0;
					// Skips out-of-range entries until a playable index is found or the list runs
					// out. Example: {-1,2} with three clips reads 2, reaches the end (so
					// workProcessNumber becomes 1) and plays clip 2. If no entry is valid,
					// workProcessNumber goes back to -1.
					int playNumber = animSequenceNumber[animSequenceCurrent++];
					while(playNumber < 0 || playNumber >= animationPlayer.getCount()) {
						if(animSequenceCurrent >= animSequenceNumber.Length) break;
						playNumber = animSequenceNumber[animSequenceCurrent++];
						if(animSequenceCurrent >= animSequenceNumber.Length) {
							workProcessNumber++;
							break;
						}
					}
					if(playNumber < 0 || playNumber >= animationPlayer.getCount()) {
						workProcessNumber = -1;
						break;
					}
					animationPlayer.play(playNumber, 1.0F);
					GameObjectMGR.Instance.setTouchObject(true);
					fSE = true;
					break;

				case TouchControl.ActionAnimator:
					if(workProcessNumber != -1) break;
					if(animPlayer == null) break;
					if(animSequenceNumber == null) break;
					if(animSequenceNumber.Length == 0) break;
					workProcessNumber = 0;
					// ランダムシーケンスですか.
					if(fAnimRandomSequence) {
						// シーケンスの数が１つの場合は実行して終了.
						if(animSequenceRandomFlag.Length == 1) {
							animPlayer.playSimple(animSequenceNumber[0]);
						} else {
							// animSequenceRandomFlag marks entries already played and is indexed
							// the same way as animSequenceNumber. The pick is made among unplayed
							// entries. Example: flags {true,false,false} give tF = {1,2}, so entry
							// 1 or 2 plays and is flagged.
							int countT = 0;
							int[] tF = new int[animSequenceRandomFlag.Length];
							for(int i = 0; i < animSequenceRandomFlag.Length; i++) {
								if(!animSequenceRandomFlag[i]) {
									tF[countT++] = i;
								}
							}
							// Offの場合. 確実にオンにしたい場合.
							if(countT == 0) {
								// Once every entry has played, all flags are cleared and any entry
								// can be picked, so a new round starts.
								for(int i = 0; i < animSequenceRandomFlag.Length; i++) {
									animSequenceRandomFlag[i] = false;
								}
								int r = (int)(UnityEngine.Random.value * 1000);
								r %= animSequenceRandomFlag.Length;
								animSequenceRandomFlag[r] = true;
								animPlayer.playSimple(animSequenceNumber[r]);
							} else {
								int r = (int)(UnityEngine.Random.value * 1000);
								r %= countT;
								animSequenceRandomFlag[tF[r]] = true;
								animPlayer.playSimple(animSequenceNumber[tF[r]]);
							}
						}
					} else {
						animSequenceCurrent = 0;
						animPlayer.playSimple(animSequenceNumber[animSequenceCurrent++]);
					}
					GameObjectMGR.Instance.setTouchObject(true);
					fSE = true;
					break;
				}
				// カメラ制御開始.
				startCamCtrl();
				// 起動SEがある場合.
				if(fSE) {
					if(touchSoundSource != null) {
						touchSoundSource.Play();
					}
				}
			}
		}
		
		public virtual void initializeData()
		{
		}
		
		public virtual void envNGUIScreen()
		{
		}
		
		protected void setNGUIScreenSize(int w, int h)
		{	nguiScreenSize.Set(w, h);
		}
		
		// Use this for initialization
		void Start()
		{
			// Hands initializeAsync to the coroutine wrapper, tied to this component.
			App.Util.CoroutineWrapper.BeginCoroutine
			(this.initializeAsync(),
			this);
		}

		void OnDestroy()
		{	// close() has already run the dispose trigger.
			// OnDestroy fires the dispose trigger only when fPopUp is not PopUpMode.Closing. It
			// then resumes the animator, unregisters the object and, if end() stored call objects,
			// passes them on with the stored flag and transform.
			if (fPopUp != (int)PopUpMode.Closing) {
				executeActionTrigger(ActionTrigger.ObjectDispose, null);
			}
			AnimatorPlayerMGR.Instance.resume(animPlayer);
			GameObjectMGR.Instance.removeGameObject(this);
			if (callObject != null) {
				MainSystemCore.Instance.setLoadingObject(callObject, fPosRef, traref);
			}
		}

		public virtual Color getNGUIColor { get { return Color.white; } }
		public virtual void setNGUIColor(Color col) {}

		public virtual Color getObjectColor(GameObject obj)
		{
			// Checks the SpriteRenderer first, then the first TextMesh, then the renderer
			// material. White is returned when none is found or obj is null.
			if (obj == null) return Color.white;
			SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
			if (sr != null) {
				return sr.color;
			}
			TextMesh[] tr = obj.GetComponents<TextMesh>();
			if(tr != null && tr.Length > 0) {
				return tr[0].color;
			}
			if(obj.transform.GetComponent<Renderer>() != null && obj.transform.GetComponent<Renderer>().material != null) {
				return obj.transform.GetComponent<Renderer>().material.color;
			}
			return Color.white;
		}

		public virtual void setObjectColor(GameObject obj, Color col)
		{
			// Uses the same order as getObjectColor and writes only the first target it finds.
			if (obj == null) return;
			SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
			if (sr != null) {
				sr.color = col;
			} else {
				TextMesh[] tr = obj.GetComponents<TextMesh>();
				if (tr != null && tr.Length > 0) {
					tr[0].color = col;
				} else if (obj.transform.GetComponent<Renderer>() != null && obj.transform.GetComponent<Renderer>().material != null) {
					obj.transform.GetComponent<Renderer>().material.color = col;
				}
			}
		}

		// 色を設定します.
		public void setColor(Color col)
		{	setColor(col.r, col.g, col.b, col.a);
		}
		
		// 色を設定します.
		public void setColor(float r, float g, float b, float a)
		{	Color setColor = new Color(r, g, b, a);
			// The order is: all spriteSource entries, else all textSource entries, else the NGUI
			// color, else the material's "_Color" if it exists. If none applies, nothing changes.
			if(spriteSource != null && spriteSource.Length > 0) {
				foreach(SpriteRenderer colorS in spriteSource) {
					colorS.color = setColor;
				}
			} else if(textSource != null && textSource.Length > 0) {
				foreach(TextMesh colorT in textSource) {
					colorT.color = setColor;
				}
			} else {
				if (isNGUIComponent) {
					setNGUIColor(setColor);
					return;
				}
				if(gameObject.GetComponent<Renderer>() != null && gameObject.GetComponent<Renderer>().material != null && gameObject.GetComponent<Renderer>().material.HasProperty("_Color")) {
					gameObject.GetComponent<Renderer>().material.SetColor("_Color", setColor);
				}
			}
		}
		
		// 色を取得します.
		public Color getColor()
		{	if(spriteSource != null && spriteSource.Length > 0) {
				foreach(SpriteRenderer colorS in spriteSource) {
					return colorS.color;
				}
			} else if(textSource != null && textSource.Length > 0) {
				foreach(TextMesh colorT in textSource) {
					return colorT.color;
				}
			} else {
				if (isNGUIComponent) {
					return getNGUIColor;
				}
				if(gameObject.GetComponent<Renderer>() != null && gameObject.GetComponent<Renderer>().material != null && gameObject.GetComponent<Renderer>().material.HasProperty("_Color")) {
					Color color = gameObject.GetComponent<Renderer>().material.GetColor("_Color");
					return color;
				}
			}
			return new Color(0F, 0F, 0F, 0F);
		}
		
		// 初期色を取得します.
		public Color getBaseColor()
		{	return baseColor;
		}

		public void end(GameObject[] callObj, int flag, Transform trans)
		{	fPopUp = 2;
			callObject = callObj;
			fPosRef = flag;
			traref = trans;
		}
		
		public void end(GameObject[] callObj)
		{	end(callObj, 0, null);
		}
		
		public void end()
		{	end(null, 0, null);
		}
		
		[ContextMenu("Close")]
		void close()
		{	UnityEngine.Object.Destroy(gameObject);
			setExecuteCommand(ExecuteCauseAction.ObjectDispose);
			executeActionTrigger(ActionTrigger.ObjectDispose, null);
			fPopUp = 3;
		}

		// カメラ制御を開始します.
		void startCamCtrl()
		{	if (camCtrl == null) {
				// Does nothing without a camera controller. The target is found by reference, then
				// by name; if neither works, a null target is passed.
				return;
			}
			// カメラターゲット対象を返します.
			GameObject camTargetObj = null;
			if(camTarget != null) {
				int id = GameObjectMGR.Instance.hasGameObject(camTarget, GameObjectKind.None);
				if(id != -1) {
					// 対象が見つからない場合は処理しない.
					camTargetObj = GameObjectMGR.Instance.getGameObject(id);
				} else {
					id = GameObjectMGR.Instance.hasGameObject(camTarget.name, GameObjectKind.None);
					if(id != -1) {
						// 対象が存在しない場合も処理しない.
						camTargetObj = GameObjectMGR.Instance.getGameObject(id);
					}
				}
			}
			// カメラ制御データ設定.
			camCtrl.setChangeParam(camParam);
			camCtrl.setTargetObject(camTargetObj);
			camCtrl.setTimeFixedControlSpeed(timeFixed);
			camCtrl.setSpeed(camCtrlSpeed, timeFixed);
			camCtrl.setScreenPublic(camScrPublic);
			camCtrl.setAnglePublic(camAnglePublic);
			camCtrl.setDistance(camDistance);
			camCtrl.setAttenuation(camAttenuation);
			camCtrl.setPublicPositionY(camPosYPublic);
			// Stop is cleared and the controller activated only after every parameter is set.
			camCtrl.setStop(false);
			camCtrl.setActive(true);
		}

		// 左上基礎の画面タッチの場合の座標を転換します.
		public virtual void convertNGUIAnchor()
		{	
		}
		
		// テキストを出力をします.
		public virtual void executeTextOutput()
		{	// テキストオブジェクトの場合.
			// Only the Run state moves the text forward. Wait time builds up except while
			// resources load, and once it reaches the speed (the message speed if above zero, else
			// textSpeed) one character at textBoxOffset + textBoxStrCount is handled.
			if(textSource != null && textSource.Length > 0) {
				switch(fTextStatus) {
				case TextBoxSatus.Run: {
					// メッセージ停止中は処理しない.
					if (isMessageStop) {
						break;
					}
					// ローデイング中は処理しない.
					if (!Sy.Util.SyResources.IsLoading) {
						textWaitTime += Time.deltaTime;
					}
					// 読み込み速度を選択します.
					float spd = textSpeed;
					if(getMessageSpeed > 0) {
						spd = getMessageSpeed;
					}
					// 一定時間が過ぎた場合は文字列を次に進める.
					if(textWaitTime >= spd) {
						// 文字カウントが配列上にあれば次の文字へ処理します.
						if(textBoxStr != null && textBoxOffset + textBoxStrCount < textBoxStr.Length) {
							// 直送りの場合.
							if(textBoxStr[textBoxOffset + textBoxStrCount] == (char)12) {
								// Character code 12 switches to PfWait and is stepped over, and so
								// is a following '\n' when the message system's formFeed is 0. The
								// state becomes End at the end of the text.
								fTextStatus = TextBoxSatus.PfWait;
								textBoxStrCount++;
								if(textBoxOffset + textBoxStrCount >= textBoxStr.Length) {
									fTextStatus = TextBoxSatus.End;
								} else if(textBoxOffset + textBoxStrCount < textBoxStr.Length && textBoxStr[textBoxOffset + textBoxStrCount] == '\n') {
									MessageSystem cs = getMessageSystemHandle(gameObject);
									if(cs != null && cs.formFeed == 0) {
										textBoxStrCount++;
									}
								}
							// 改行の場合.
							} else if(textBoxStr[textBoxOffset + textBoxStrCount] == '\n') {
								// checkLineText decides whether a newline only advances or also
								// pauses in LfWait.
								if(!checkLineText(textBoxStr, textBoxOffset + textBoxStrCount)) {
									textBoxStrCount++;
								} else {
									fTextStatus = TextBoxSatus.LfWait;
									textBoxStrCount++;
									if(textBoxOffset + textBoxStrCount >= textBoxStr.Length) {
										fTextStatus = TextBoxSatus.End;
									}
								}
							// それ以外の場合.
							} else {
								// コマンド文字の場合は、処理をスキップ. 2をリターンした場合はスキップ.
								char ct = checkCommand(textBoxStr);
								// A return of 2 leaves the switch before textWaitTime is reset, so
								// the next frame tries again with no delay.
								if(ct == 0x2) {
									break;
								}
								// 色を付与するかを確認します.
								if(colorStr != null) {
									// A pending color prefix is added once, just before the next
									// character, and then cleared.
									textSource[0].text += colorStr;
									colorStr = null;
								}
								// メッセージの表示.
								switch(ct) {
								default:
									bool vFlag = false;
									// メッセージを表示.
									if(!vFlag) {
										// Only ordinary characters are added to the text; codes
										// 12, '\n' and 0 add nothing.
										textSource[0].text += ct;
									}
									break;
								case (char)12:
									break;
								case '\n':
									break;
								case (char)0:
									break;// 音声終端.
								}
								
								if(textBoxOffset + textBoxStrCount >= textBoxStr.Length) {
									fTextStatus = TextBoxSatus.End;
								}
							}
							textWaitTime = 0;
						} else {
							fTextStatus = TextBoxSatus.End;
						}
					}
					break;
				}
				// These states leave fTextStatus as it is, so output stays stopped while in them.
				case TextBoxSatus.LfWait:
					// 汎用改行の場合.
					break;
				case TextBoxSatus.PfWait:
					// 表示改行の場合.
					break;
				case TextBoxSatus.End:
					break;
				case TextBoxSatus.WaitCommand:
					break;
				}
			}
		}
	}
}
