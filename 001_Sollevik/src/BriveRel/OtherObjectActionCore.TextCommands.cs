/*
 * Reads a message script one character at a time and runs embedded "[comm:NAME args...]" commands
 * as it reaches them. checkCommand returns one of three things: the next printable character;
 * (char)0 when nothing should be shown now or the text is used up; or (char)0x02 when a command
 * has started an avatar or object request or has forced the window to end. A command name is
 * matched against commTbl, and its arguments are pulled with getWord and getValue. Each stopping
 * point is read back through getResultOffset, with -1 treated as a failed read. Progress lives in
 * the shared fields textBoxOffset and textBoxStrCount, so every call resumes where the last one
 * stopped and chained commands are handled by calling checkCommand again. Most commands act
 * directly on scene objects, fades, audio or the message window, while timed effects are queued
 * through setMessageCommand with the table index as the command id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

namespace BriveRel
{
public partial class OtherObjectActionCore : MonoBehaviour
{


	//ここから下一文字ずつ読み込みの関数
	//strは必ずスクリプトを呼ぶ前に空白で分割しておくこと
	public char checkCommand(char[] str)
	{
		/*判定前にストリング文字がコマンド書式以上の文字があるかチェック*/
		if(textBoxOffset + textBoxStrCount >= str.Length - 6){
			//終了、最後に文字を返す
			fMessageBoot = true;
			// Fewer than seven characters remain from the cursor, so no full "[comm:" can start
			// here and the rest is plain text; for a length of 20, a cursor at 14 or later lands
			// here. Text is now being shown, so the pop-up wait is released, and fUnlockPopUpWait
			// keeps setMessageWindowPopUp(false) from being called again on later characters.
			if(fUnlockPopUpWait == false){
				setMessageWindowPopUp(false);
				fUnlockPopUpWait = true;
			}
			
			// Past the end of the array the call returns (char)0 without moving the cursor;
			// otherwise the current character is returned and textBoxStrCount advances by one.
			if(textBoxOffset + textBoxStrCount >= str.Length)return (char)0;
			return str[textBoxOffset + textBoxStrCount++];
		}
		/*[comm:が存在するかチェック*/
		if(new string(str, textBoxOffset + textBoxStrCount, 6) == "[comm:"){
			// These flags are filled while the command runs and read once its closing ']' is
			// found. They decide whether the call returns 0x02, returns 0 after setting a new text
			// status, or carries on to the next character. isStopCommand is only ever read here,
			// never set.
			bool isTextAnimation = false;
			bool isStopCommand = false;
			bool isAvatarDemanded = false;
			bool isObjectDemanded = false;
			// Set only by the forced window destroy command; it makes the ']' handling pause the
			// message and return 0x02.
			bool isCommandEnd = false;
			
			// i is an absolute index into str, and the six characters of "[comm:" are skipped so
			// the scan starts at the command name. Example: with textBoxOffset 10 and
			// textBoxStrCount 2, the name starts at index 18.
			int i = textBoxOffset + textBoxStrCount + 6;		//comm:分ずらしておく
			// Collects the command name one character at a time until the first space or the
			// closing ']'.
			string BackwordString = string.Empty;
			while (i < str.Length) {
				// A space ends the name. The name is looked up and its arguments are parsed from
				// just after the space; an empty name, as with a leading space, skips the lookup
				// and goes straight to the ']' scan.
				if (str[i] == ' ') {
					/*コマンド文字列チェック*/
					if(BackwordString.Length > 0){
						/*メッセージウインドウ制御コマンドの方が優先判定*/
						int strID = -1;
						// commTbl is searched in order and the first equal entry wins. j is the
						// table index, the case label below and the command id passed to
						// setMessageCommand for queued effects, so table order and the case
						// numbers must stay in step.
						for (int j = 0; j < commTbl.Length; j++) {
							if (BackwordString == commTbl[j]) {
								// Skips the separating space so every argument reader starts on
								// the first argument.
								i++;
									
								switch (j) {
								/*FadeIN*/
								case 0:
								{
									// Fewer than three characters left cannot hold a mode word, so
									// the command is dropped without touching the fade.
									if(str.Length - i < 3)break;
									
									FadeMode checkFadeMode = FadeMode.None;
									
									// The mode word IN, OUT or WAIT picks the FadeMode; any other
									// word drops the command.
									string checkStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									if(checkStr == "IN"){
										checkFadeMode = FadeMode.In;
									}else if(checkStr == "OUT"){
										checkFadeMode = FadeMode.Out;
									}else if(checkStr == "WAIT"){
										checkFadeMode = FadeMode.Wait;
									}else{
										break;
									}
									i = getResultOffset();
									// Colour channels are written as 0-255 and scaled to 0-1 with
									// clamping, so 128 becomes about 0.502 and 300 becomes 1. All
									// four channels are required.
									float[] c = new float[4];
									
									c[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[0] = Mathf.Clamp01(c[0] / 255.0f);

									c[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[1] = Mathf.Clamp01(c[1] / 255.0f);
							
									c[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[2] = Mathf.Clamp01(c[2] / 255.0f);
									
									c[3] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[3] = Mathf.Clamp01(c[3] / 255.0f);
									
									// The speed is optional. Without it the current fade speed is
									// kept; with it, the value is clamped to 0.02-10 before use,
									// so 0 becomes 0.02 and 25 becomes 10.
									float s = getValue(str, i);
									if(getResultOffset() == -1){
										MainSystemCore.Instance.setFadeColor(new Color(c[0], c[1], c[2], c[3]));
										MainSystemCore.Instance.startFade(checkFadeMode);
									}else{
										i = getResultOffset();
										if(s < 0.02f) s = 0.02f;
										if(s > 10.0f) s = 10.0f;
										MainSystemCore.Instance.setFadeSpeed(s);
										MainSystemCore.Instance.setFadeColor(new Color(c[0], c[1], c[2], c[3]));
										MainSystemCore.Instance.startFade(checkFadeMode);
									}
									break;
								}
								/*MessageBoxの開放*/
								case 1:
								{
									// Three values followed by an open speed are all required. The
									// speed is clamped to 0.016-30, and the three values go to
									// setMessageCommand as its vector argument with the speed as
									// its time.
									float[] lpTmp = new float[3];
									
									lpTmp[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									lpTmp[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									lpTmp[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									float openSpeed = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(openSpeed < 0.016f) openSpeed = 0.016f;
									if(openSpeed > 30.0f) openSpeed = 30.0f;
									setMessageCommand(this, j, null, lpTmp, null, openSpeed, 0, 0.0f, null);
									break;
								}
								/*画面エフェクト・フラッシュ*/
								case 2:
								{
									// Reads colour the same way as the fade, but here the speed is
									// required and clamped to 0.016-30, and the fade always starts
									// in FLash mode.
									float[] c = new float[4];

									c[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[0] = Mathf.Clamp01(c[0] / 255.0f);

									c[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[1] = Mathf.Clamp01(c[1] / 255.0f);

									c[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[2] = Mathf.Clamp01(c[2] / 255.0f);

									c[3] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[3] = Mathf.Clamp01(c[3] / 255.0f);

									float s = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(s < 0.016f) s = 0.016f;
									if(s > 30.0f) s = 30.0f;
									MainSystemCore.Instance.setFadeSpeed(s);
									MainSystemCore.Instance.setFadeColor(new Color(c[0], c[1], c[2], c[3]));
									MainSystemCore.Instance.startFade(FadeMode.FLash);
									break;
								}
								/*待機コマンド*/
								case 3:
								{
									// The first word decides the form of the wait. A numeric
									// string is a timed wait in seconds; any other word is a wait
									// kind followed by a target name.
									string waitStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(MainSystemCore.Instance.checkNumericalValueString(waitStr)){
										// float.Parse runs only after checkNumericalValueString
										// has accepted the text. Non-positive times drop the
										// command, and values over 60 are capped, so "90" waits 60
										// seconds.
										float waitTime = float.Parse(waitStr);
										if(waitTime <= 0.0f) break;
										if(waitTime > 60.0f) waitTime = 60.0f;
										setMessageCommand(this, j, null, null, null, waitTime, 0, 0.0f, null);
									}else{
										string targetName = getWord(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										// The kind and name reach the queued command in a
										// dictionary. For the kinds ANIME, TOUCH, ACTIVE, INACTIVE
										// and AVATAR_BUILD the target object must also be found
										// and stored under "object", and if it is not found the
										// whole command is dropped.
										Dictionary<string, object> pQty = new Dictionary<string, object>();
										pQty.Add("kind", waitStr);
										pQty.Add("name", targetName);
										if(waitStr == "ANIME" || waitStr == "TOUCH" || waitStr == "ACTIVE" || waitStr == "INACTIVE" || waitStr == "AVATAR_BUILD"){
											GameObject lpTmp = null;
											
											int index;
											// This is the object lookup used throughout the
											// method. It tries an exact registered name first,
											// then the looser hasGameObject match fetched with
											// getGameObject, then findGameObject, and last the
											// avatar list, whose entries hold the object under
											// "gameObj".
											index = GameObjectMGR.Instance.hasGameObjectAbsolute(targetName, GameObjectKind.None);
											if(index == -1)index = GameObjectMGR.Instance.hasGameObject(targetName, GameObjectKind.None);
											lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
											
											if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(targetName);
											
											if(lpTmp == null){
												int idx = hasAvatarObject(targetName);
												if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
											}
											
											if(lpTmp == null)break;
											pQty.Add("object", lpTmp);
										}
										setMessageCommand(this, j, null, null, null, 0.0f, 0, 0.0f, pQty);
									}
									// Marks that text must wait on this command, so after the ']'
									// the status becomes WaitCommand and the call returns 0. This
									// line is not reached when a numeric wait is non-positive or a
									// named target cannot be found.
									isTextAnimation = true;
									break;
								}
								/*名前ボックスの名前を書き換える*/
								case 29:
								{
									// Takes an object name and a single word of text. A TextMesh
									// receives the word as it is, and a UILabel receives it
									// wrapped in the same colour tag pair used for avatar display
									// names.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string textStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									GameObject lpTmp = null;

									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);

									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
									
									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}

									if(lpTmp == null)break;


									TextMesh lpMesh = lpTmp.GetComponent<TextMesh>();
									if(lpMesh != null){
										lpMesh.text = textStr;
									}
									UILabel lpUI = lpTmp.GetComponent<UILabel>();
									if(lpUI != null){
										lpUI.text = "[2d1e0a]" + textStr + "[-]";
									}
									break;
								}

								/*タッチ情報送信の設定*/
								case 61:
								{
									// The target object, the message system name and a trigger
									// word are all required. PRESS, RELEASE and TAP are the
									// recognised trigger words.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string messageName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string triggerStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
									
									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}
									
									if(lpTmp == null)break;
									
									// The named message system is tried first, with the one on
									// this gameObject as the fallback. Without either, no touch
									// forwarding is set up.
									MessageSystem lpMessage = getMessageSystemHandle(messageName);
									if(lpMessage == null) lpMessage = getMessageSystemHandle(gameObject);
									if(lpMessage == null)break;
									
									// If the target already has an OtherObjectAction with a
									// SendTouchInfoMS trigger, that component is re-enabled and
									// its projection camera handed to the input system, and no
									// second component is added.
									OtherObjectAction lpAction = lpTmp.GetComponent<OtherObjectAction>();
									if(lpAction != null){
										bool fEnabled = false;
										for(int k = 0; k < lpAction.actionTriggerSize; k++){
											if(lpAction.actionTriggerAction[k] == ActionTriggerAction.SendTouchInfoMS){
												lpAction.enabled = true;
												fEnabled = true;
												Camera lpCamera = MainSystemCore.Instance.getObjectProjectionCamera(lpTmp);
												if(lpCamera != null) InputSystem.Instance.setNguiCamera(lpCamera);
												break;
											}
										}
										if(fEnabled)break;
									}
									
									// Otherwise a new OtherObjectAction is added and given exactly
									// one trigger. If no projection camera is found, setup stops
									// after the component has been added.
									OtherObjectAction lpNew = lpTmp.AddComponent<OtherObjectAction>();
									if(lpNew == null)break;
									Camera lpProjection = MainSystemCore.Instance.getObjectProjectionCamera(lpTmp);
									if(lpProjection == null)break;
									InputSystem.Instance.setNguiCamera(lpProjection);
									
									// The object kind is copied from an existing
									// OtherObjectAction. With none, it is UI when the projection
									// camera is the NGUI camera or the camera on the UI camera
									// object, and Item otherwise.
									if(lpAction == null){
										if(MainSystemCore.Instance.isNGUICamera(lpProjection) || UICameraMGR.Instance.getObject().GetComponent<Camera>().Equals(lpProjection)){
											lpNew.objectKind = GameObjectKind.UI;
										}else{
											lpNew.objectKind = GameObjectKind.Item;
										}
									}else{
										lpNew.objectKind = lpAction.objectKind;
									}
									
									// touchCheck and actionTrigger[0] are both chosen from the
									// trigger word. Any other word leaves both fields as the new
									// component has them.
									if(triggerStr == "PRESS"){
										lpNew.touchCheck = 32;
									}else if(triggerStr == "RELEASE"){
										lpNew.touchCheck = 64;
									}else if(triggerStr == "TAP"){
										lpNew.touchCheck = 1;
									}
									lpNew.touchControl = TouchControl.InfoOnly;
									// Each per-trigger array is allocated with length
									// actionTriggerSize, here 1, so index 0 is valid in all of
									// them before the trigger fields are written.
									lpNew.actionTriggerSize = 1;
									lpNew.actionTrigger = new ActionTrigger[lpNew.actionTriggerSize];
									lpNew.actionTriggerObject = new GameObject[lpNew.actionTriggerSize];
									lpNew.actionTriggerType = new ActionTriggerType[lpNew.actionTriggerSize];
									lpNew.actionTriggerTailingCheck = new bool[lpNew.actionTriggerSize];
									lpNew.actionTriggerTime = new float[lpNew.actionTriggerSize];
									lpNew.actionTriggerConditionsDataType = new ActionTriggerDataType[lpNew.actionTriggerSize];
									lpNew.actionTriggerConditionsParam = new int[lpNew.actionTriggerSize];
									lpNew.actionTriggerConditions = new ActionTriggerConditions[lpNew.actionTriggerSize];
									lpNew.actionTriggerConditionsValue = new float[lpNew.actionTriggerSize];
									lpNew.actionTriggerActionDataType = new ActionTriggerDataType[lpNew.actionTriggerSize];
									lpNew.actionTriggerActionParam = new int[lpNew.actionTriggerSize];
									lpNew.actionTriggerAction = new ActionTriggerAction[lpNew.actionTriggerSize];
									lpNew.actionTriggerActionValue = new float[lpNew.actionTriggerSize];
									lpNew.actionTriggerActionText = new string[lpNew.actionTriggerSize];
									lpNew.actionTriggerActionVector = new Vector3[lpNew.actionTriggerSize];
									
									if(triggerStr == "PRESS"){
										lpNew.actionTrigger[0] = ActionTrigger.PRESS;
									}else if(triggerStr == "RELEASE"){
										lpNew.actionTrigger[0] = ActionTrigger.RELESE;
									}else if(triggerStr == "TAP"){
										lpNew.actionTrigger[0] = ActionTrigger.TAP;
									}
									// The single trigger forwards touch info to the message system
									// chosen above, addressed by its object name.
									lpNew.actionTriggerAction[0] = ActionTriggerAction.SendTouchInfoMS;
									lpNew.actionTriggerActionText[0] = lpMessage.name;
									break;
								}
								/*タッチ情報送信の解除*/
								case 62:
								{
									// Turns off touch forwarding on the named object by restoring
									// the input system's primary NGUI camera and disabling its
									// OtherObjectAction. Nothing happens if the object or the
									// component is absent.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
									
									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}
									
									if(lpTmp == null)break;
									
									OtherObjectAction lpAction = lpTmp.GetComponent<OtherObjectAction>();
									if(lpAction == null)break;
									InputSystem.Instance.returnNguiPrimaryCamera();
									lpAction.enabled = false;
									break;
								}

								/*非同期ロード*/
								case 6:
								case 51:
								{
									// A name and a placement type are required. NONE, UI and NGUI
									// set fUI to 0, 1 or 2 and continue to the scene-object load
									// below. MONSTER and AVATAR take the avatar request paths, and
									// any other type ends the command.
									string name = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string type = getWord(str, i);
									if(getResultOffset() == -1) break;
									int fUI = -1;
									if(type == "NONE"){
										fUI = 0;
									}else if(type == "UI"){
										fUI = 1;
									}else if(type == "NGUI"){
										fUI = 2;
									}else if(type == "MONSTER"){
										// MONSTER takes an action word and then up to three
										// coordinates, with any coordinate not given left at 0;
										// for example, "walk 1 2" requests at (1, 2, 0). Each exit
										// sets isAvatarDemanded, so the command ends with
										// setMessageStop(true) and a 0x02 return.
										i = getResultOffset();
										string action = getWord(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										float[] vec = new float[3];
										vec[0] = getValue(str, i);
										if(getResultOffset() == -1){
											addDemandAvatar(name, new Vector3(vec[0], vec[1], vec[2]), "MONSTER", action);
											isAvatarDemanded = true;
											break;
										}
										i = getResultOffset();
										vec[1] = getValue(str, i);
										if(getResultOffset() == -1){
											addDemandAvatar(name, new Vector3(vec[0], vec[1], vec[2]), "MONSTER", action);
											isAvatarDemanded = true;
											break;
										}
										i = getResultOffset();
										vec[2] = getValue(str, i);
										if(getResultOffset() == -1){
											addDemandAvatar(name, new Vector3(vec[0], vec[1], vec[2]), "MONSTER", action);
											isAvatarDemanded = true;
											break;
										}
										i = getResultOffset();
										addDemandAvatar(name, new Vector3(vec[0], vec[1], vec[2]), "MONSTER", action);
										isAvatarDemanded = true;
										break;
									}else if(type == "AVATAR"){
										// AVATAR reads the same optional coordinates and sets any
										// missing one to 0.
										i = getResultOffset();
										
										string action = getWord(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										float[] vec = new float[3];
										vec[0] = getValue(str, i);
										if(getResultOffset() == -1){
											vec[0] = 0.0f;
										}else{
											i = getResultOffset();
											vec[1] = getValue(str, i);
											if(getResultOffset() == -1){
												vec[1] = 0.0f;
											}else{
												i = getResultOffset();
												vec[2] = getValue(str, i);
												if(getResultOffset() == -1){
													vec[2] = 0.0f;
												}else{
													i = getResultOffset();
												}
											}
										}
										
										// The avatar named "user" is not requested again. Its
										// existing object is reset with initializeAvatarObject,
										// placed at the coordinates, re-parented by the action
										// word (UI camera, NGUI object, or detached onto the main
										// camera layer) and activated. This path does not set
										// isAvatarDemanded, so the message keeps running.
										if(name == "user"){
											int idx = hasAvatarObject("user");
											if(idx != -1) {
												GameObject lpTmp = getAvatarObjectList[idx]["gameObj"] as GameObject;
												if(lpTmp != null){
													initializeAvatarObject(lpTmp);
													lpTmp.transform.localScale = Vector3.one;
													lpTmp.transform.localPosition = new Vector3(vec[0], vec[1], vec[2]);
													if(action == "UI"){
														GameObjectMGR.Instance.setParentObject(lpTmp, UICameraMGR.Instance.getObject());
														GameObjectMGR.Instance.setRenderLayer(lpTmp, UICameraMGR.Instance.getObject().layer);
													}else if(action == "NGUI"){
														GameObjectMGR.Instance.setParentObject(lpTmp, MainSystemCore.Instance.getNGUIObject);
														GameObjectMGR.Instance.setRenderLayer(lpTmp, InputSystem.Instance.getNguiCamera.gameObject.layer);
													}else{
														lpTmp.transform.parent = null;
														GameObjectMGR.Instance.setRenderLayer(lpTmp, MainCameraMGR.Instance.getObject().layer);
														lpTmp.transform.localScale = Vector3.one;
														lpTmp.transform.localPosition = new Vector3(vec[0], vec[1], vec[2]);
													}
													lpTmp.SetActive(true);
												}
											}
										}else{
											// Any other avatar name is queued as an NPC request,
											// which pauses the message with a 0x02 return.
											addDemandAvatar(name, new Vector3(vec[0], vec[1], vec[2]), "NPC", action);
											isAvatarDemanded = true;
										}
										break;
									}else break;

									// Reached only for NONE, UI and NGUI, with the read offset
									// still taken from the type word.
									i = getResultOffset();
									// Position, layer, visibility and the duplicate flag are each
									// optional and are read in that order. Once one read fails,
									// getResultOffset stays -1, every guard below is skipped and
									// every later field keeps its default.
									Vector3 objpos = Vector3.zero;
									if(getResultOffset() >= 0){
										objpos.x = getValue(str, i);
										if(getResultOffset() >= 0){
											i = getResultOffset();
										}
									}
									if(getResultOffset() >= 0){
										objpos.y = getValue(str, i);
										if(getResultOffset() >= 0){
											i = getResultOffset();
										}
									}
									if(getResultOffset() >= 0){
										objpos.z = getValue(str, i);
										if(getResultOffset() >= 0){
											i = getResultOffset();
										}
									}
									int layer = 0;
									if(getResultOffset() >= 0){
										string strLayer = getWord(str, i);
										if(getResultOffset() >= 0){
											i = getResultOffset();
										}
										// int.TryParse leaves layer at 0 when the text is not a
										// number, and the result is clamped to 0-2000, so "-5"
										// gives 0 and "3000" gives 2000.
										int.TryParse(strLayer, out layer);
										layer = Mathf.Clamp(layer, 0, 2000);
									}
									bool objVisible = true;
									if(getResultOffset() >= 0){
										string strVisible = getWord(str, i);
										if(getResultOffset() >= 0){
											i = getResultOffset();
										}
										// bool.TryParse accepts "true" or "false" in any letter
										// case, but sets false for any other text. So a word such
										// as "yes" hides the object, and only a missing word keeps
										// the default of true.
										bool.TryParse(strVisible, out objVisible);
									}
									bool objDuplicate = true;
									if(getResultOffset() >= 0){
										string strDuplicate = getWord(str, i);
										if(getResultOffset() >= 0){
											i = getResultOffset();
										}
										bool.TryParse(strDuplicate, out objDuplicate);
									}

									// Names containing "Scenario/Bg" are treated as background
									// textures held in the ScenarioGraphics slot. Every other name
									// is loaded as a prefab from its directory.
									bool isScenarioBg = name.Contains("Scenario/Bg");

									string path;
									string file;
									if (isScenarioBg)
									{
										// The file name is lower-cased, and "_cp" is removed only
										// for the request path; the texture lookup in the callback
										// still uses the lower-cased name with "_cp". Example:
										// "Scenario/Bg/Room_CP" gives file "room_cp" and a path
										// combined from "scenario/bg" and "room".
										file = Path.GetFileName(name).ToLower();
										path = BattleServer.Shared.Util.Util.PathCombine("Scenario/Bg".ToLower()
											, file.Replace("_cp", string.Empty));

										// Before the new request, the first slot entry whose name
										// starts with "scenario/bg" is destroyed, so at most one
										// such entry is released per load.
										foreach (string listName in SySingleton<SyResourcesSlot>.Instance.ScenarioGraphics.GetListName())
										{
											if (listName.StartsWith("Scenario/Bg".ToLower()))
											{
												SySingleton<SyResourcesSlot>.Instance.ScenarioGraphics.Destroy(listName);
												break;
											}
										}
										SySingleton<SyResourcesSlot>.Instance.ScenarioGraphics.Request(path, false, null);
									}
									else
									{
										// For the "effect" directory (in any case), the whole
										// name, lower-cased, becomes the request path and file is
										// emptied; "Effect/Spark" gives a path combined from
										// "effect" and "spark" and an empty file. Other names keep
										// their directory as the path and use the lower-cased file
										// name as the asset key.
										path = Path.GetDirectoryName(name);
										file = Path.GetFileName(name).ToLower();
										if (path.ToLower() == "effect")
										{
											path = BattleServer.Shared.Util.Util.PathCombine(path, file).ToLower();
											file = string.Empty;
										}
									}

									// The callback receives the load handle and uses the values
									// captured here: fUI, objpos, layer, objVisible and name. It
									// builds the object and then positions, parents, layers and
									// shows it.
									Sy.Util.SyResources.LoadRequest(path, delegate(Sy.Util.SyResources.Handle handle)
									{

										GameObject lpTmp = null;

										if (!isScenarioBg)
										{
											// Prefabs are fetched from the handle by file key and
											// instantiated.
											lpTmp = (GameObject)Instantiate(handle.GetObject<GameObject>(file, true));
										}
										else
										{
											Texture2D tex2D = handle.GetObject<Texture2D>(file, true);
											if (tex2D != null)
											{
												// A zero in either native dimension from
												// getCreateTextureNativeSize means the size is
												// derived from the texture itself.
												Vector2 native = MainSystemCore.Instance.getCreateTextureNativeSize();
												lpTmp = new GameObject();
												if (fUI == 2)
												{
													//UITextureを使用する
													UITexture uiTex = lpTmp.AddComponent<UITexture>();
													if (native.x == 0 || native.y == 0)
													{
														// Rounds each side up to the next power of two from
														// 16 to 2048. Example: a 1000x600 texture gives
														// 1024x1024, so the uvRect covers about 0.977 by
														// 0.586 of it.
														for (int bit = 4; bit < 12; bit++)
														{
															if (tex2D.width <= 1 << bit)
															{
																native.x = (1 << bit);
																break;
															}
														}
														for (int bit = 4; bit < 12; bit++)
														{
															if (tex2D.height <= 1 << bit)
															{
																native.y = (1 << bit);
																break;
															}
														}
														//テクスチャサイズがポリゴンサイズよりも小さい場合uvRectを補正する
														if (uiTex != null)
														{
															uiTex.mainTexture = tex2D;
															// The uvRect is written only when
															// Application.unityVersion starts with "4.6" or "5".
															// In every case the widget is sized to the texture's
															// own pixels.
															if (Application.unityVersion.StartsWith("4.6") || Application.unityVersion.StartsWith("5"))
															{
																uiTex.uvRect = new Rect(0, 0, (float)tex2D.width / native.x, (float)tex2D.height / native.y);
															}
															uiTex.SetDimensions(tex2D.width, tex2D.height);
														}
													}
													else
													{
														// With a configured native size, the uvRect is
														// native size divided by texture size and the widget
														// takes the native dimensions.
														if (uiTex != null)
														{
															uiTex.mainTexture = tex2D;
															uiTex.uvRect = new Rect(0, 0, (float)native.x / tex2D.width, (float)native.y / tex2D.height);
															uiTex.SetDimensions((int)native.x, (int)native.y);
														}
													}
													//ファイル名の終端がCPならクロマパック仕様に変更
													if (name.EndsWith("_CP"))
													{
														// When the unlowered name ends in "_CP", the
														// ChromaPack shader is used with the whole texture
														// and two thirds of its width, using integer
														// division. A width of 1536 gives 1024, and 1000
														// gives 666.
														uiTex.uvRect = new Rect(0, 0, 1, 1);
														uiTex.SetDimensions(tex2D.width / 3 * 2, tex2D.height);
														uiTex.shader = Shader.Find("ChromaPack/Opaque");
													}
												}
												else
												{
													// Outside NGUI, the native size falls back to the
													// texture's own size with no power-of-two rounding.
													if (native.x == 0 || native.y == 0)
													{
														native.x = tex2D.width;
														native.y = tex2D.height;
													}
													//ファイル名の終端がCPならクロマパック仕様に変更
													if (name.EndsWith("_CP"))
													{
														// Chroma-pack backgrounds still use a UITexture
														// here, at a fixed 1140x640 and a scale of 1/32 on x
														// and y.
														UITexture uiTex = lpTmp.AddComponent<UITexture>();
														uiTex.mainTexture = tex2D;
														uiTex.uvRect = new Rect(0, 0, 1, 1);
														uiTex.SetDimensions(1140, 640);
														uiTex.shader = Shader.Find("ChromaPack/Opaque");
														uiTex.transform.localScale = new Vector3(1 / 32.0f, 1 / 32.0f, 1.0f);
													}
													else
													{
														// Other textures become a centre-pivoted sprite cut
														// from the rectangle (0, 0, native.x, native.y) at
														// PIXEL_TO_UNIT pixels per unit.
														SpriteRenderer sp = lpTmp.AddComponent<SpriteRenderer>();
														if (sp != null)
														{
															sp.sprite = UnityEngine.Sprite.Create(tex2D, new Rect(0, 0, native.x, native.y), new Vector2(0.5f, 0.5f), PIXEL_TO_UNIT);
														}
													}
												}
											}
										}
										// The object is given the full name passed to the command,
										// which is the text later commands hand to the lookup
										// chain.
										lpTmp.name = name;
										
										// NGUI objects that carry an OtherObjectAction are flagged
										// for mask handling. Others get a z of -2210, the same
										// value the mask-cancel command writes.
										if(fUI == 2){
											if(lpTmp.GetComponent<OtherObjectAction>() != null){
												lpTmp.GetComponent<OtherObjectAction>().fNGUIMaskTarget = true;
												lpTmp.GetComponent<OtherObjectAction>().fNGUIMaskCancel = true;
											}else{
												Vector3 lpLocalPos = lpTmp.transform.localPosition;
												lpLocalPos.z = -2210.0f;
												lpTmp.transform.localPosition = lpLocalPos;
											}
										}
										//最後にオブジェクトのレイヤープライオリティに合わしてレイヤーを重複させていく
										//→ついでに親オブジェクトに取り付けるのも最後
										setObjectLayerWithChild(lpTmp, getObjectLayer(lpTmp));

										// The renderer is fetched once here so that its material's
										// render queue can be set after parenting.
										Renderer lpRenderer = GameObjectMGR.Instance.getRenderer(lpTmp);
										// fUI chooses the layer and parent. 1 goes under the UI
										// camera object; 2 goes under the "Camera" child of the
										// NGUI object, with any Xffect component pointed at the
										// NGUI camera; 0 only takes the main camera layer and
										// keeps its parent.
										if(fUI == 1){
											if(UICameraMGR.Instance.getObject() != null)
												GameObjectMGR.Instance.setRenderLayer(lpTmp, UICameraMGR.Instance.getObject().layer);
											GameObjectMGR.Instance.setParentObject(lpTmp, UICameraMGR.Instance.getObject());
										}else if(fUI == 2){
											//カメラと同じレイヤーにしないといけない
											if(InputSystem.Instance.getNguiCamera != null)
												GameObjectMGR.Instance.setRenderLayer(lpTmp, InputSystem.Instance.getNguiCamera.gameObject.layer);
											
											Xft.XffectComponent xft = lpTmp.GetComponent<Xft.XffectComponent>();
											if(xft != null)
											{
												xft.MyCamera = InputSystem.Instance.getNguiCamera;
											}

											GameObject parent = MainSystemCore.Instance.getNGUIObject;
											parent = parent.transform.FindChild("Camera").gameObject;
											
											GameObjectMGR.Instance.setParentObject(lpTmp, parent);
											if(lpRenderer != null && lpRenderer.material != null) {
												// NGUI renderers start at queue 3000, and the
												// command's layer is added to that once the final
												// layer is applied below.
												lpRenderer.material.renderQueue = 3000;
											}
										}else{
											if(MainCameraMGR.Instance.getObject() != null)
												GameObjectMGR.Instance.setRenderLayer(lpTmp, MainCameraMGR.Instance.getObject().layer);
										}
										// Position is set after parenting so that it is local to
										// the new parent. This overwrites the z written earlier.
										lpTmp.transform.localPosition = objpos;
										
										//NGUIの座標補正は一度割り振った座標では補正が入らないから
										if(fUI == 2 && lpTmp.GetComponent<OtherObjectAction>() == null){
											Vector3 lpLocalPos = lpTmp.transform.localPosition;
											lpLocalPos.z = -2210.0f;
											lpTmp.transform.localPosition = lpLocalPos;
										}

										// The command's layer is applied last, to the object and
										// its children. For NGUI the queue becomes 3000 plus that
										// layer, so layer 5 gives 3005.
										setObjectLayerWithChild(lpTmp, layer);
										if(lpRenderer != null && lpRenderer.material != null) {
											if(fUI == 2) lpRenderer.material.renderQueue = 3000 + layer;
										}
										setVisible(lpTmp, objVisible);
									});
									// This is set as soon as the request is made, so the command
									// returns 0x02 whether or not the callback has run yet.
									isObjectDemanded = true;
									break;
								}
								/*非同期ロード 破棄*/
								case 7:
								{
									// Objects found in the registry or the scene are destroyed. An
									// avatar-list match named "user" is only deactivated and stays
									// in the list, while any other avatar is removed from the list
									// before being destroyed.
									string name = getWord(str, i);
									if(getResultOffset() == -1) break;
									GameObject lpTmp = null;
									i = getResultOffset();
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(name, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(name, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(name);
									
									if(lpTmp == null){
										int idx = hasAvatarObject(name);
										if(idx != -1) {
											lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
											if(name == "user"){
												lpTmp.SetActive(false);
												break;
											}
											removeAvatarObject(name);
										}
									}
									
									if(lpTmp == null)break;

									Destroy(lpTmp);
									break;
								}
								/*指定したgameObjectを子供にする*/
								case 57:
								{
									// Links the named object to a holder object through
									// RelatingObjectMGR. A holder word of "null" or "NULL" removes
									// the object's link instead.
									string name = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									GameObject lpTmp = null;
									
									int index = 0;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(name, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(name, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(name);

									if(lpTmp == null){
										int idx = hasAvatarObject(name);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}

									if(lpTmp == null)break;
									string go = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(go.Equals("null") || go.Equals("NULL")){
										//指定されたものをそのまま破棄
										RelatingObjectMGR.Instance.remove(lpTmp);
									}else{
										GameObject ho = null;
										index = GameObjectMGR.Instance.hasGameObjectAbsolute(go, GameObjectKind.None);
										if(index == -1)index = GameObjectMGR.Instance.hasGameObject(go, GameObjectKind.None);
										ho = GameObjectMGR.Instance.getGameObject(index, false);
										if(ho == null)ho = GameObjectMGR.Instance.findGameObject(go);
										
										if(ho == null){
											int idx = hasAvatarObject(go);
											if(idx != -1) ho = avatarObjectList[idx]["gameObj"] as GameObject;
										}
										
										if(ho == null)break;
										// An offset of three numbers is required; any missing
										// number drops the command. Optional direction words and
										// two more numbers follow.
										float[] vec = new float[3];
										vec[0] = getValue(str, i);
										if(getResultOffset() == -1){
											break;
										}
										i = getResultOffset();
										vec[1] = getValue(str, i);
										if(getResultOffset() == -1){
											break;
										}
										i = getResultOffset();
										vec[2] = getValue(str, i);
										if(getResultOffset() == -1){
											break;
										}
										i = getResultOffset();
										string strDirX = getWord(str, i);
										if(getResultOffset() == -1){
											// With no direction words, the link is added with
											// flags 0.
											RelatingObjectMGR.Instance.add(getMessageSystemHandle(gameObject), lpTmp, ho, new Vector3(vec[0], vec[1], vec[2]), 0);
										}else{
											i = getResultOffset();
											int lfd = 0;
											// Direction flags are packed into one int. LEFT/L sets
											// 1, RIGHT/R sets 2, UP/U adds 16 and DOWN/D adds 32;
											// the first extra number is shifted left by 8 and the
											// second by 16. Example: "L U 3 4" gives
											// 1|16|768|262144 = 262929. Shorter forms OR fixed
											// constants into the flags in place of the missing
											// parts.
											if(strDirX.Equals("LEFT") || strDirX.Equals("L"))lfd = 1;
											else if(strDirX.Equals("RIGHT") || strDirX.Equals("R"))lfd = 2;
											string strDirY = getWord(str, i);
											if(getResultOffset() == -1){
												RelatingObjectMGR.Instance.add(getMessageSystemHandle(gameObject), lpTmp, ho, new Vector3(vec[0], vec[1], vec[2]), lfd | 4352);
											}else{
												i = getResultOffset();
												if(strDirY.Equals("UP") || strDirY.Equals("U"))lfd |= 16;
												else if(strDirY.Equals("DOWN") || strDirY.Equals("D"))lfd |= 32;
												
												float vec2 = getValue(str, i);
												if(getResultOffset() == -1){
													RelatingObjectMGR.Instance.add(getMessageSystemHandle(gameObject), lpTmp, ho, new Vector3(vec[0], vec[1], vec[2]), lfd | 4352);
												}else{
													i = getResultOffset();
													float vec3 = getValue(str, i);
													if(getResultOffset() == -1){
														RelatingObjectMGR.Instance.add(getMessageSystemHandle(gameObject), lpTmp, ho, new Vector3(vec[0], vec[1], vec[2]), 
														                        lfd | 
														                        ((int)vec2 << 8)
														                        | 4096);
													}else{
														i = getResultOffset();
														RelatingObjectMGR.Instance.add(getMessageSystemHandle(gameObject), lpTmp, ho, new Vector3(vec[0], vec[1], vec[2]), 
														                        lfd | 
														                        ((int)vec2 << 8)
														                        | ((int)vec3 << 16));
														
														break;
													}
												}
											}
										}
									}
									break;
								}
								/*スプライトの反転*/
								case 48:
								{
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
									
									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}
									
									if(lpTmp == null)break;
									
									// Only UISprite targets can be flipped. The X word sets bit 1
									// and the Y word sets bit 2 when it is FLIP or F, so "F N"
									// flips horizontally and "F F" flips both ways.
									UISprite lpSprite = lpTmp.GetComponent<UISprite>();
									if(lpSprite == null)break;
									
									string flipX = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string flipY = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									int flip = 0;
									if(flipX == "FLIP" || flipX == "F") flip |= 1;
									if(flipY == "FLIP" || flipY == "F") flip |= 2;
									switch(flip){
									case 0:
										lpSprite.flip = UIBasicSprite.Flip.Nothing;
										break;
									case 1:
										lpSprite.flip = UIBasicSprite.Flip.Horizontally;
										break;
									case 2:
										lpSprite.flip = UIBasicSprite.Flip.Vertically;
										break;
									case 3:
										lpSprite.flip = UIBasicSprite.Flip.Both;
										break;
									}
									break;
								}
								/*指定したオブジェクトのマテリアルカラー切り替え*/
								case 12:
								case 13:
								case 28:
								{
									// Object colour takes a name and four channels in 0-255, all
									// required, each scaled to 0-1 with clamping.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									float[] c = new float[4];
									
									c[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									c[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									c[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									c[3] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									for(int k = 0;k<4;k++)
									{
										c[k] = Mathf.Clamp01(c[k] / 255.0f);
									}
									
									// Without a speed the colour is set at once. With one, the
									// speed is clamped to 0.016-30 and the target is turned into
									// its difference from the current colour before queueing; a
									// target red of 1.0 over a current 0.25 queues +0.75.
									float s = getValue(str, i);
									
									if(getResultOffset() == -1)
									{
										GameObject lpTmp = null;
										
										int index;
										index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
										if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
										lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
										
										if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
										
										if(lpTmp == null){
											int idx = hasAvatarObject(gameObjName);
											if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
										}
										
										if(lpTmp == null)break;
										
										setObjectColor(lpTmp, new Color(c[0], c[1], c[2], c[3]));
									}
									else{
										i = getResultOffset();
										if(s < 0.016f) s = 0.016f;
										if(s > 30.0f) s = 30.0f;
										GameObject lpTmp = null;
										
										int index;
										index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
										if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
										lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
										
										if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
										
										if(lpTmp == null){
											int idx = hasAvatarObject(gameObjName);
											if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
										}
										
										if(lpTmp == null)break;
										
										Color nowColor = getObjectColor(lpTmp);
										c[0] = c[0] - nowColor.r;
										c[1] = c[1] - nowColor.g;
										c[2] = c[2] - nowColor.b;
										c[3] = c[3] - nowColor.a;
										setMessageCommand(this, j, lpTmp, null, c, s, 0, 0.0f, null);
									}
									
									break;
								}
								/*オブジェクトに対する回転・移動・スケール変更*/
								case 8:
								case 9:
								case 10:
								case 11:
								case 38:
								{
									// The target object must be found before any values are read.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();

									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
									
									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}
									
									if(lpTmp == null)break;

									float[] vec = new float[3];
									// Index 38 works out a screen-edge position from a side word
									// and a camera word instead of reading three numbers.
									if(j == 38){
										string word = getWord(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										string camera = getWord(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										int fixkind = -1;
										float offset = 0;
										float pos0 = 0;
										float pos1 = 0;
										// For NONE, the z distance between the main camera and the
										// object, times 1.5, is the side offset from the camera. A
										// camera at z -10 and an object at z 0 give 15, so left
										// puts x at camera x minus 15.
										if(camera.Equals("NONE")){
											if(MainCameraMGR.Instance.getObject() != null)
												pos1 = Mathf.Abs(MainCameraMGR.Instance.getObject().transform.localPosition.z - 
										                         lpTmp.transform.localPosition.z) * 1.5f;
											fixkind = 0;
										}else if(camera.Equals("NGUI")){
											// For NGUI, half the UIRoot manual height times the
											// aspect gives the horizontal edge, and half the
											// height gives the vertical edge, each pushed out by
											// the object's dimensions. With height 640, aspect
											// 16/9 and dimensions 100x50, the edges are 668.9 and
											// 370.
											if(MainSystemCore.Instance.getNGUIObject != null){
												UIRoot uiRoot = MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>();
												if(uiRoot != null){
													float lpAspect = SafeScreen.aspect;
													offset = uiRoot.manualHeight * lpAspect / 2;
													pos0 = uiRoot.manualHeight / 2;
												}
											}
											
											Vector2 dim = getDimensions(lpTmp);
											offset += dim.x;
											pos0 += dim.y;
											fixkind = 1;
										}else if(camera.Equals("UI")){
											// For UI, the edges are fixed at 40 across and 20 up
											// or down.
											offset = 40.0f;
											pos0 = 20.0f;
											fixkind = 2;
										}
										// An unrecognised camera word drops the command.
										if(fixkind == -1)break;
										// Side words accept lower-case, upper-case and one-letter
										// forms. Only the axis of that side moves; the other two
										// components copy the object's current local position.
										if(word.Equals("left") || word.Equals("LEFT") || word.Equals("l") || word.Equals("L")){
											if(fixkind == 0){
												if(MainCameraMGR.Instance.getObject() != null){
													vec[0] = MainCameraMGR.Instance.getObject().transform.localPosition.x - pos1;
													vec[1] = lpTmp.transform.localPosition.y;
													vec[2] = lpTmp.transform.localPosition.z;
												}
											}else{
												vec[0] = -offset;
												vec[1] = lpTmp.transform.localPosition.y;
												vec[2] = lpTmp.transform.localPosition.z;
											}
										}else if(word.Equals("right") || word.Equals("RIGHT") || word.Equals("r") || word.Equals("R")){
											if(fixkind == 0){
												if(MainCameraMGR.Instance.getObject() != null){
													vec[0] = MainCameraMGR.Instance.getObject().transform.localPosition.x + pos1;
													vec[1] = lpTmp.transform.localPosition.y;
													vec[2] = lpTmp.transform.localPosition.z;
												}
											}else{
												vec[0] = offset;
												vec[1] = lpTmp.transform.localPosition.y;
												vec[2] = lpTmp.transform.localPosition.z;
											}
										}else if(word.Equals("up") || word.Equals("UP") || word.Equals("u") || word.Equals("U")){
											if(fixkind == 0){
												if(MainCameraMGR.Instance.getObject() != null){
													vec[0] = lpTmp.transform.localPosition.x;
													vec[1] = MainCameraMGR.Instance.getObject().transform.localPosition.y + pos1;
													vec[2] = lpTmp.transform.localPosition.z;
												}
											}else{
												vec[0] = lpTmp.transform.localPosition.x;
												vec[1] = pos0;
												vec[2] = lpTmp.transform.localPosition.z;
											}
										}else if(word.Equals("down") || word.Equals("DOWN") || word.Equals("d") || word.Equals("D")){
											if(fixkind == 0){
												if(MainCameraMGR.Instance.getObject() != null){
													vec[0] = lpTmp.transform.localPosition.x;
													vec[1] = MainCameraMGR.Instance.getObject().transform.localPosition.y - pos1;
													vec[2] = lpTmp.transform.localPosition.z;
												}
											}else{
												vec[0] = lpTmp.transform.localPosition.x;
												vec[1] = -pos0;
												vec[2] = lpTmp.transform.localPosition.z;
											}
										}
									}else{
										// Every other index reads three required numbers.
										vec[0] = getValue(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										vec[1] = getValue(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										
										vec[2] = getValue(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
									}
									// A missing or zero speed applies the change at once: 8 and 38
									// set the local position, 9 adds to it, 10 sets the scale and
									// 11 adds to the rotation. Any other speed is clamped to
									// 0.016-30, and the change is queued through
									// setMessageCommand.
									float s = getValue(str, i);
									if(getResultOffset() == -1 || s == 0.0f){
										switch(j){
										case 8:
										case 38:
											lpTmp.transform.localPosition = new Vector3(vec[0], vec[1], vec[2]);
											break;
										case 9:
											lpTmp.transform.localPosition = new Vector3(lpTmp.transform.localPosition.x + vec[0],
											                                                lpTmp.transform.localPosition.y + vec[1],
											                                                lpTmp.transform.localPosition.z + vec[2]);
											break;
										case 10:
											lpTmp.transform.localScale = new Vector3(vec[0], vec[1], vec[2]);
											break;
										case 11:
											// Each added angle is wrapped once into the range
											// 0-360, so 350 plus 20 gives 10 and 10 plus -30 gives
											// 340.
											vec[0] += lpTmp.transform.localEulerAngles.x;
											if(vec[0] < 0.0f) vec[0] = 360.0f + vec[0];
											else if(vec[0] >= 360.0f) vec[0] = vec[0] - 360.0f;
											vec[1] += lpTmp.transform.localEulerAngles.y;
											if(vec[1] < 0.0f) vec[1] = 360.0f + vec[1];
											else if(vec[1] >= 360.0f) vec[1] = vec[1] - 360.0f;
											vec[2] += lpTmp.transform.localEulerAngles.z;
											if(vec[2] < 0.0f) vec[2] = 360.0f + vec[2];
											else if(vec[2] >= 360.0f) vec[2] = vec[2] - 360.0f;
											lpTmp.transform.localEulerAngles = new Vector3(vec[0], vec[1], vec[2]);
											break;
										}
									}else{
										i = getResultOffset();
										if(s < 0.016f) s = 0.016f;
										if(s > 30.0f) s = 30.0f;
										
										setMessageCommand(this, j, lpTmp, vec, null, s, 0, 0.0f, null);
									}
									break;
								}
								/*NGUIマスクの解除設定*/
								case 59:
								{
									// Sets NGUI mask cancelling from the word "TRUE" or "true",
									// with any other word meaning false. Objects without an
									// OtherObjectAction show the setting through z instead: -2210
									// when cancelled and 0 otherwise.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string strBool = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
									
									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}
									
									if(lpTmp == null)break;
									
									bool fCancel = false;
									if(strBool == "TRUE" || strBool == "true"){
										fCancel = true;
									}
									if(lpTmp.GetComponent<OtherObjectAction>() != null){
										lpTmp.GetComponent<OtherObjectAction>().fNGUIMaskCancel = fCancel;
									}else{
										Vector3 lpLocalPos = lpTmp.transform.localPosition;
										if(fCancel){
											lpLocalPos.z = -2210.0f;
										}else{
											lpLocalPos.z = 0.0f;
										}
										lpTmp.transform.localPosition = lpLocalPos;
									}
									break;
								}
								/*指定オブジェクトへの時間指定コマンド*/
								case 14:
								{
									// A name, three values and a speed are all required. The speed
									// is clamped to 0.016-30, and the object is resolved only
									// after the arguments are read, then queued under index 14.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									float[] vec = new float[3];
									vec[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									vec[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									vec[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									float s = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(s < 0.016f) s = 0.016f;
									if(s > 30.0f) s = 30.0f;
									
									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);
									
									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}
									
									if(lpTmp == null)break;
									
									setMessageCommand(this, j, lpTmp, vec, null, s, 0, 0.0f, null);
									break;
								}
								/*ゲームオブジェクトに対するレイヤー切り替え*/
								case 15:
								{
									// The cast to int truncates the value, and only the upper
									// bound of 2000 is enforced before the layer is applied to the
									// object and all its children.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									int layer = (int)getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(layer > 2000){
										layer = 2000;
									}
									
									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);

									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}

									if(lpTmp == null)break;

									setObjectLayerWithChild(lpTmp, layer);
									break;
								}

								/*表示・非表示切り替え*/
								case 16:
								{
									// The object is looked up before the true/false word is read.
									// Any other word ends the command with no change.
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();

									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);

									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1) lpTmp = avatarObjectList[idx]["gameObj"] as GameObject;
									}

									if(lpTmp == null)break;
									
									string strBool = getWord(str, i);
									if(getResultOffset() == -1) break;
									
									if(strBool == "true" || strBool == "TRUE"){
										setVisible(lpTmp, true);
									}else if(strBool == "false" || strBool == "FALSE"){
										setVisible(lpTmp, false);
									}else{
										break;
									}
									i = getResultOffset();
										
									break;
								}
								
								/*指定オブジェクトの対応しているアニメーションの再生*/
								case 17:
								case 52:
								{
									string gameObjName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									GameObject lpTmp = null;
									
									int index;
									index = GameObjectMGR.Instance.hasGameObjectAbsolute(gameObjName, GameObjectKind.None);
									if(index == -1)index = GameObjectMGR.Instance.hasGameObject(gameObjName, GameObjectKind.None);
									lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
									
									if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(gameObjName);

									// When no scene object matches but an avatar does, the words
									// change avatar state instead. eye, mouth, equip and emotion
									// store the next word under that key; any other word becomes
									// motionStatus, with the next word as motion when present.
									// "update" set to "true" flags the entry for refresh.
									if(lpTmp == null){
										int idx = hasAvatarObject(gameObjName);
										if(idx != -1){
											/*アバターの表情・モーション変更*/
											string partStr = getWord(str, i);
											if(getResultOffset() == -1) break;
											i = getResultOffset();
											string valueStr = getWord(str, i);
											// valueStr is read before the part word is checked.
											// For the four named parts, a failed read drops the
											// command before "update" is set.
											if(partStr == "eye" || partStr == "EYE"){
												if(getResultOffset() == -1) break;
												i = getResultOffset();
												avatarObjectList[idx]["eye"] = valueStr;
											}else if(partStr == "mouth" || partStr == "MOUTH"){
												if(getResultOffset() == -1) break;
												i = getResultOffset();
												avatarObjectList[idx]["mouth"] = valueStr;
											}else if(partStr == "equip" || partStr == "EQUIP"){
												if(getResultOffset() == -1) break;
												i = getResultOffset();
												avatarObjectList[idx]["equip"] = valueStr;
											}else if(partStr == "emotion" || partStr == "EMOTION"){
												if(getResultOffset() == -1) break;
												i = getResultOffset();
												avatarObjectList[idx]["emotion"] = valueStr;
											}else{
												avatarObjectList[idx]["motionStatus"] = partStr;
												if(getResultOffset() == -1){
													avatarObjectList[idx]["update"] = "true";
													break;
												}
												i = getResultOffset();
												avatarObjectList[idx]["motion"] = valueStr;
											}
											avatarObjectList[idx]["update"] = "true";
											
											/*名前表示オブジェクトの書き換え*/
											string labelName = getWord(str, i);
											// An optional further word names a label object. Its
											// text becomes the avatar's "displayName", wrapped in
											// the colour tag pair for a UILabel and left plain for
											// a TextMesh.
											if(getResultOffset() != -1){
												index = GameObjectMGR.Instance.hasGameObjectAbsolute(labelName, GameObjectKind.None);
												if(index == -1)index = GameObjectMGR.Instance.hasGameObject(labelName, GameObjectKind.None);
												lpTmp = GameObjectMGR.Instance.getGameObject(index, false);
												if(lpTmp == null)lpTmp = GameObjectMGR.Instance.findGameObject(labelName);
												if(lpTmp != null){
													UILabel lpUI = lpTmp.GetComponent<UILabel>();
													if(lpUI != null){
														lpUI.text = "[2d1e0a]" + avatarObjectList[idx]["displayName"].ToString() + "[-]";
													}else{
														TextMesh lpMesh = lpTmp.GetComponent<TextMesh>();
														if(lpMesh != null){
															lpMesh.text = avatarObjectList[idx]["displayName"].ToString();
														}
													}
												}
												i = getResultOffset();
											}
											break;
										}
									}

									if(lpTmp == null)break;

									// PLAY or STOP is required. The next word is read to choose
									// the path, but i is not moved past it, so the readers below
									// parse that same word again as an index or a name.
									OtherObjectAction lpAction = lpTmp.GetComponent<OtherObjectAction>();
									string action = getWord(str, i);
									if(getResultOffset() == -1) break;

									int act = 0;
									if(action == "PLAY"){
										act = 0;
									}else if(action == "STOP"){
										act = 1;
									}else break;

									i = getResultOffset();
									string playName = getWord(str, i);
									if(getResultOffset() == -1) break;
									
									// Without an OtherObjectAction, or with a non-numeric play
									// name, the object's own Animation or Animator is used, and
									// objects with neither are skipped.
									if(lpAction == null || !MainSystemCore.Instance.checkNumericalValueString(playName)){
										Animation lpAnime = lpTmp.GetComponent<Animation>();
										Animator lpAnimator = null;
										if(lpAnime == null){
											lpAnimator = lpTmp.GetComponent<Animator>();
											if(lpAnimator == null)break;
										}

										// STOP halts an Animation, or freezes an Animator by
										// setting its speed to 0.
										if(act == 1){
											if(lpAnime != null){
												lpAnime.Stop();
											}else{
												if(lpAnimator == null) break;
												lpAnimator.speed = 0.0f;
											}
										}else{
											// For an Animator the play name is always taken as a
											// state name. For an Animation, a successful numeric
											// read selects a clip by position and a negative index
											// drops the command, while a non-numeric word is used
											// as the clip name.
											string arg = null;
											int argInt = (int)getValue(str, i);
											if(lpAnimator != null){
												arg = getWord(str, i);
												if(getResultOffset() == -1) break;
												i = getResultOffset();
											}else if(getResultOffset() != -1){
												i = getResultOffset();
												if(argInt < 0) break;
											}else{
												arg = getWord(str, i);
												if(getResultOffset() == -1) break;
												i = getResultOffset();
											}
											// The playback speed is optional and defaults to 1;
											// zero or a negative value becomes 0.016.
											float animeDelta = getValue(str, i);
											if(getResultOffset() == -1){
												animeDelta = 1.0f;
											}else{
												i = getResultOffset();
											}
											if(animeDelta <= 0.0f)animeDelta = 0.016f;

											if(lpAnime != null){
												if(arg != null){
													// Named clips restart from time 0 at the chosen
													// speed.
													lpAnime[arg].time = 0.0f;
													lpAnime[arg].speed = animeDelta;
													lpAnime.Play(arg);
												}else{
													// Clips are counted in the component's enumeration
													// order, so index 2 plays the third clip from the
													// start. An index at or past the clip count is
													// ignored.
													if(argInt >= lpAnime.GetClipCount()) break;
													int lfd = 0;
													foreach(AnimationState state in lpAnime){
														if(lfd == argInt){
															lpAnime[state.name].time = 0.0f;
															lpAnime[state.name].speed = animeDelta;
															lpAnime.Play(state.name);
															break;
														}
														lfd++;
													}
												}
											}else if(arg != null){
												// Animator states are addressed by the hash of
												// "<layer 0 name>.<state>" and started on layer 0 at
												// normalised time 0.
												lpAnimator.Play(Animator.StringToHash(lpAnimator.GetLayerName(0) + "." + arg), 0, 0.0f);
												lpAnimator.speed = animeDelta;
											}
										}
									}else{
										//playName
										int iPlayName = (int)getValue(str, i);
										// With an OtherObjectAction and a numeric name, the number
										// goes to the action's animation player, or to its
										// animator player when there is no animation player.
										if(getResultOffset() == -1) break;
										
										i = getResultOffset();
										float  ff = getValue(str, i);
										// Without a speed, each player is called with the default
										// value shown in its call. With a speed, zero or below
										// becomes 0.016, and a further optional value is passed to
										// setAnimationTimer.
										if(getResultOffset() == -1){
											if(lpAction.getAnimationPlayer() != null) {
												lpAction.getAnimationPlayer().play(iPlayName, 1.0f);
											}else if(lpAction.getAnimatorPlayer() != null) {
												lpAction.getAnimatorPlayer().play(iPlayName, -10000.0f);
											}
											break;
										}
										i = getResultOffset();
										if(ff <= 0.0f) ff = 0.016f;
										
										if(lpAction.getAnimationPlayer() != null) {
											lpAction.getAnimationPlayer().play(iPlayName, ff);
										}else if(lpAction.getAnimatorPlayer() != null) {
											lpAction.getAnimatorPlayer().play(iPlayName, ff);
										}

										float fPlayTime = getValue(str, i);
										if(getResultOffset() == -1) break;
										
										i = getResultOffset();
										lpAction.setAnimationTimer(fPlayTime);
									}
									break;
								}
								
								// These indices do nothing here; their arguments are passed over
								// by the scan for ']' below.
								case 4:
								case 5:
								case 18:
								case 50:
								case 53:
								case 54:
								case 55:
								case 56:
								{
									break;
								}
								case 58:
								{
									// The word "true" or "TRUE" passes false to
									// setMessageWindowPopUp, and any other word passes true.
									string topuString = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									bool tPopU = true;
									if(topuString == "true" || topuString == "TRUE"){
										tPopU = false;
									}
									
									setMessageWindowPopUp(tPopU);
									break;
								}
								/*メッセージウインドウのパディング*/
								case 46:
								{
									// A key word and two numbers are all required and are passed
									// through as a padding Vector2.
									string window_eye = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									float[] pad = new float[2];
									
									pad[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									pad[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									setMessageWindowPadding(window_eye, new Vector2(pad[0], pad[1]));
									break;
								}
								/*メッセージウインドウの表示原点*/
								case 47:
								{
									// A key word and two numbers are all required and are passed
									// through as the text box origin.
									string key_word = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									float[] org = new float[2];
									
									org[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									org[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									setMessageWindowTextBoxOrigin(key_word, new Vector2(org[0], org[1]));
									break;
								}
								/*メッセージウインドウオブジェクト切り替え*/
								case 45:
								{
									// Two key words are both required and are passed straight to
									// changeMessageWindowObject.
									string okey = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string skey = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									changeMessageWindowObject(okey, skey);
									break;
								}
								/*メッセージウインドウLog*/
								case 33:
								{
									// Registers a log entry with however many arguments were
									// given. With fewer than three numbers, all three are -1;
									// after that, the select and voice flags default to false when
									// absent. Every form sets fLog, which makes the ']' handling
									// record the log offset.
									float[] wargs = new float[3];
									
									wargs[0] = getValue(str, i);
									if(getResultOffset() == -1) {
										/*もしargsの数がたりなくてもLogが登録できVer*/
										setMessageLog(-1, -1, -1, false, false);
										fLog = true;
										break;
									}
									i = getResultOffset();
									wargs[1] = getValue(str, i);
									if(getResultOffset() == -1) {
										/*もしargsの数がたりなくてもLogが登録できVer*/
										setMessageLog(-1, -1, -1, false, false);
										fLog = true;
										break;
									}
									i = getResultOffset();
									wargs[2] = getValue(str, i);
									if(getResultOffset() == -1) {
										/*もしargsの数がたりなくてもLogが登録できVer*/
										setMessageLog(-1, -1, -1, false, false);
										fLog = true;
										break;
									}
									i = getResultOffset();
									string selectStr = getWord(str, i);
									if(getResultOffset() == -1) {
										/*もしargsの数がたりなくてもLogが登録できVer*/
										setMessageLog((int)wargs[0], (int)wargs[1], (int)wargs[2], false, false);
										fLog = true;
										break;
									}
									i = getResultOffset();
									bool selectFlag = false;
									// Only "true" or "TRUE" sets a flag; any other word leaves it
									// false.
									if(selectStr == "true" || selectStr == "TRUE") selectFlag = true;
									selectStr = getWord(str, i);
									if(getResultOffset() == -1) {
										/*もしargsの数がたりなくてもLogが登録できVer*/
										setMessageLog((int)wargs[0], (int)wargs[1], (int)wargs[2], selectFlag, false);
										fLog = true;
										break;
									}
									i = getResultOffset();
									bool voiceFlag = false;
									if(selectStr == "true" || selectStr == "TRUE") voiceFlag = true;
									
									
									setMessageLog((int)wargs[0], (int)wargs[1], (int)wargs[2], selectFlag, voiceFlag);
									fLog = true;
									break;
								}
								/*メッセージウインドウ右寄せ・左寄せ*/
								case 35:
								{
									// Left words anchor the window with 0 and right words with 1;
									// both accept one-letter and upper- or lower-case forms, and
									// any other word drops the command.
									string rcStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									if(rcStr == "l" || rcStr == "L" || rcStr == "left" || rcStr == "LEFT")
										setMessageWindowAnchor(null, (int)(0));
									else if(rcStr == "r" || rcStr == "R" || rcStr == "right" || rcStr == "RIGHT")
										setMessageWindowAnchor(null, (int)(1));
									else break;
									
									break;
								}
								/*メッセージウインドウスケール変更*/
								case 36:
								{
									// Three required numbers become the message window scale.
									float[] scl = new float[3];
									
									scl[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									scl[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									scl[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									setMessageScale(null, new Vector3(scl[0], scl[1], scl[2]));
									break;
								}
								/*メッセージウインドウ表示切り替え*/
								case 37:
								{
									// Only true or false, in lower or upper case, change the
									// window's visibility; any other word drops the command.
									string visibleString = getWord(str, i);
									if(getResultOffset() == -1) break;
									
									if(visibleString == "true" || visibleString == "TRUE") setMessageVisible(null, true);
									else if(visibleString == "false" || visibleString == "FALSE") setMessageVisible(null, false);
									else break;
									i = getResultOffset();
									
									break;
								}
								/*メッセージウインドウ文字表示描画レイヤー切り替え*/
								case 31:
								{
									// The value is truncated to int and passed as the message
									// window's text layer.
									int layer = (int)getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									setMessageWindowLayer(null, layer);
									break;
								}
								
								/*メッセージウインドウオブジェクト座標切り替え*/
								case 32:
								{
									// Three required numbers set the window position.
									float[] vec = new float[3];
									
									vec[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									vec[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									vec[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									setMessageWindowPosition(null, new Vector3(vec[0], vec[1], vec[2]));
									break;
								}
								/*メッセージウインドウオブジェクト座標切り替え*/
								case 34:
								{
									// Three required numbers are added to the window's current
									// position rather than replacing it.
									float[] vec = new float[3];
									
									vec[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									vec[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									vec[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									addMessageWindowPosition(null, new Vector3(vec[0], vec[1], vec[2]));
									break;
								}
								/*引数のみ読み込む*/
								case 30:
								{
									float[] vec = new float[2];
									
									vec[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									vec[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									break;
								}
								/*文字速度変更*/
								case 19:
								{
									// The speed is clamped to 0-30, so -2 gives 0 and 45 gives 30.
									float spdTmp = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();

									float spd = (float)spdTmp;
									if(spd < 0.0f)spd = 0.0f;
									if(spd > 30.0f)spd = 30.0f;
									setMessageSpeed(null, spd);
									break;
								}
								/*オートモード・スキップ禁止モード変更*/
								case 20:
								{
									// The first word must be true or false in lower or upper case.
									// If the time read fails, -1 is passed to keep the auto time
									// scale unchanged; otherwise a negative time becomes 0.
									string autostr = getWord(str, i);
									if(getResultOffset() == -1) break;
									bool fAutoMode = false;
									if(autostr == "true" || autostr == "TRUE"){
										fAutoMode = true;
									} else if(autostr == "false" || autostr == "FALSE"){
										fAutoMode = false;
									}else break;

									float autoTime = getValue(str, i);
									if(getResultOffset() == -1){
										/*オートタイムスケールの変更なし*/
										setMessageAuto(null, fAutoMode, (-1.0f));
									} else {
										i = getResultOffset();
										if(autoTime < 0.0f) autoTime = 0.0f;
										/*オートタイムスケールの変更あり*/
										setMessageAuto(null, fAutoMode, autoTime);
										i = getResultOffset();
									}
									
									break;
								}
								case 21:
								{
									/*TRUEの場合スキップ出来なくする*/
									string strs = getWord(str, i);
									// The flag passed to setMessageSkipProhibition is the inverse
									// of the word: "true" passes false and "false" passes true.
									if(getResultOffset() == -1) break;
									if(strs == "true" || strs == "TRUE"){
										setMessageSkipProhibition(null, false);
									}else if(strs == "false" || strs == "FALSE"){
										setMessageSkipProhibition(null, true);
									}else break;
									i = getResultOffset();
									break;
								}
								/*メッセージ表示の際の色情報を設定する*/
								case 49:
								{
									// Sets the colour tag for the text that follows. A missing
									// first number, or a channel of exactly -1, resets it to
									// "[-]"; otherwise each channel is truncated to int and
									// written as two hex digits, so 255 128 0 gives "[ff8000]".
									// Because colorStr is then non-null, the command returns 0 at
									// its ']'.
									float [] rgb = new float[3];
									rgb[0] = getValue(str, i);
									if(getResultOffset() == -1) {
										colorStr = "[-]";
										break;
									}
									i = getResultOffset();
									rgb[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									rgb[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									/*カラーコードは最大値が255(0xff)*/
									if(rgb[0] == -1.0f || rgb[1] == -1.0f || rgb[2] == -1.0f){
										colorStr = "[-]";
									}else{
										colorStr = string.Format("[{0:x2}{1:x2}{2:x2}]", (int)rgb[0], (int)rgb[1], (int)rgb[2]);
									}
									break;
								}
								/*文字サイズ変更*/
								case 39:
								{
									// The font size is clamped to 8-128 and then truncated, so 200
									// gives 128 and 10.7 gives 10.
									string findKey = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									float fs = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();

									if(fs < 8.0f) fs = 8.0f;
									if(fs > 128.0f) fs = 128.0f;
									
									setMessageFontSize(findKey, (int)fs);
									break;
								}
								/*メッセージウインドウ本体強制破棄*/
								case 40:
								{
									// Destroys the named message window and sets isCommandEnd, so
									// the call ends with setMessageStop(true) and a 0x02 return.
									string gameObjectName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									forcedDestroyMessage(gameObjectName);
									
									isCommandEnd = true;
									break;
								}
								/*メッセージウインドウ本体強制改行切り替え*/
								case 41:
								{
									// Both words are required, and only true or false in lower or
									// upper case change the forced line feed.
									string gameObjectName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string argsString = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									if(argsString == "true" || argsString == "TRUE"){
										setMessageLineFeed(gameObjectName, true);
									}else if(argsString == "false" || argsString == "FALSE"){
										setMessageLineFeed(gameObjectName, false);
									}else break;
									break;
								}
								/*メッセージウインドウオブジェクトの再生管理*/
								case 42:
								{
									// play, PLAY, p or P resumes the window and stop, STOP, s or S
									// stops it; any other word has no effect.
									string gameObjectName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string argsString = getWord(str, i);										
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									if(argsString == "play" || argsString == "PLAY" || argsString == "p" || argsString == "P"){
										setMessageStop(gameObjectName, false);
									}else if(argsString == "stop" || argsString == "STOP" || argsString == "s" || argsString == "S"){
										setMessageStop(gameObjectName, true);
									}
									break;
								}
								/*メッセージウインドウオブジェクトに対して関連オブジェクトをセットする*/
								case 43:
								{
									// Relates a message window to an object, and "null" or "NULL"
									// clears the relation. The offset and flag packing follow the
									// parenting command: LEFT/L 1, RIGHT/R 2, UP/U 16, DOWN/D 32,
									// with the first extra number shifted by 8 and the second by
									// 16.
									string messageName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string target_name = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									if(target_name == "null" || target_name == "NULL"){
										setMessageRelatingObject(messageName, null, Vector3.zero, 0);
									}else{
										float[] position = new float[3];
										position[0] = getValue(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										position[1] = getValue(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										position[2] = getValue(str, i);
										if(getResultOffset() == -1) break;
										i = getResultOffset();
										
										GameObject wigo = null;
										
										int index;
										index = GameObjectMGR.Instance.hasGameObjectAbsolute(target_name, GameObjectKind.None);
										if(index == -1)index = GameObjectMGR.Instance.hasGameObject(target_name, GameObjectKind.None);
										wigo = GameObjectMGR.Instance.getGameObject(index, false);
										
										if(wigo == null)wigo = GameObjectMGR.Instance.findGameObject(target_name);
										
										if(wigo == null){
											int idx = hasAvatarObject(target_name);
											if(idx != -1) wigo = avatarObjectList[idx]["gameObj"] as GameObject;
										}
										
										if(wigo == null)break;
										
										string strDirX = getWord(str, i);
										if(getResultOffset() == -1){
											setMessageRelatingObject(messageName, wigo, new Vector3(position[0], position[1], position[2]), 0);
										}else{
											i = getResultOffset();
											int lfd = 0;
											if(strDirX == "LEFT" || strDirX == "L"){
												lfd = 1;
											}else if(strDirX == "RIGHT" || strDirX == "R"){
												lfd = 2;
											}
											
											string strDirY = getWord(str, i);
											if(getResultOffset() == -1){
												setMessageRelatingObject(messageName, wigo, new Vector3(position[0], position[1], position[2]), lfd | 4352);
											}else{
												i = getResultOffset();
												if(strDirY == "UP" || strDirY == "U"){
													lfd |= 16;
												}else if(strDirY == "DOWN" || strDirY == "D"){
													lfd |= 32;
												}
												
												float opt = getValue(str, i);
												if(getResultOffset() == -1){
													setMessageRelatingObject(messageName, wigo, new Vector3(position[0], position[1], position[2]), lfd | 4352);
												}else{
													i = getResultOffset();
													float opt2 = getValue(str, i);
													if(getResultOffset() == -1){
														setMessageRelatingObject(messageName, wigo, new Vector3(position[0], position[1], position[2]), 
														                         lfd | 
														                         ((int)opt << 8)
														                         | 4096);
													}else{
														i = getResultOffset();
														setMessageRelatingObject(messageName, wigo, new Vector3(position[0], position[1], position[2]), 
														                         lfd | 
														                         ((int)opt << 8)
														                         | ((int)opt2 << 16));
													}
												}
											}
										}
									}
									break;
								}
								/*引数のみ読み込む*/
								case 44:
								{
									string gameObjectName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string argsString = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									break;
								}
								/*サウンド再生・停止*/
								case 22:
								{
									// A kind (SE, BGM or VOICE), a sound name and PLAY or STOP are
									// all required. With no further number, or with STOP, the
									// action happens at once: PLAY starts the sound, and STOP
									// stops BGM or voice.
									string kindStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									int seKind = 0;
									if(kindStr == "SE"){
										seKind = 0;
									}else if(kindStr == "BGM"){
										seKind = 1;
									}else if(kindStr == "VOICE"){
										seKind = 2;
									}else break;
									i = getResultOffset();
									string seStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									string seCmdStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									int seCmd = 0;
									if(seCmdStr == "PLAY"){
										seCmd = 0;
									}else if(seCmdStr == "STOP"){
										seCmd = 1;
									}else break;
									i = getResultOffset();
									float seTime = getValue(str, i);
									if(getResultOffset() == -1 || seCmd == 1){
										/*time readに値がない　即再生*/
										switch(seKind){
										case 0:
											if(seCmd == 0){
												Sy.Util.SyAudio.PlaySE(seStr);
											}
											break;
										case 1:
											if(seCmd == 0){
												Sy.Util.SyAudio.PlayBGM(seStr, true);
											}else{
												Sy.Util.SyAudio.StopBGM();
											}
											break;
										case 2:
											if(seCmd == 0){
												Sy.Util.SyAudio.PlayCV(seStr);
											}else{
												Sy.Util.SyAudio.StopCV();
											}
											break;
										}
										break;
									}
									// Otherwise the number is clamped to 0-1, and a required
									// volume value is clamped to -3 to 3.
									i = getResultOffset();
									if(seTime < 0.0f) seTime = 0.0f;
									if(seTime > 1.0f) seTime = 1.0f;
									float seVol = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(seVol < -3.0f) seVol = -3.0f;
									if(seVol > 3.0f) seVol = 3.0f;

									// SE with no loop word plays straight away; with one, the word
									// must be true or false in lower or upper case or the command
									// is dropped. BGM and voice read one more optional number,
									// made non-negative, and then start playing.
									string loopStr = getWord(str, i);
									if(getResultOffset() == -1 || seKind != 0){
										switch(seKind){
										case 0:
											Sy.Util.SyAudio.PlaySE(seStr);
											break;
										case 1:
											float bgmTime = getValue(str, i);
											if(getResultOffset() == -1){
												Sy.Util.SyAudio.PlayBGM(seStr, true);
											}else{
												i = getResultOffset();
												if(bgmTime < 0.0f)bgmTime = 0.0f;
												Sy.Util.SyAudio.PlayBGM(seStr, true);
											}
											break;
										case 2:
											float vcTime = getValue(str, i);
											if(getResultOffset() == -1){
												Sy.Util.SyAudio.PlayCV(seStr);
											}else{
												i = getResultOffset();
												if(vcTime < 0.0f)vcTime = 0.0f;
												Sy.Util.SyAudio.PlayCV(seStr);
											}
											break;
										}
									}else{
										bool loop = false;
										if(loopStr == "true" || loopStr == "TRUE"){
											loop = true;
										}else if(loopStr == "false" || loopStr == "FALSE"){
											loop = false;
										}else break;
										i = getResultOffset();
										Sy.Util.SyAudio.PlaySE(seStr);
									}
									break;
								}
								case 23:
								{
									// Checks a kind of SE, BGM, VOICE or ALL and a true/false
									// word, moving past both; any other word ends the command.
									string kindStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									int seKind = 0;
									if(kindStr == "SE"){
										seKind = 0;
									}else if(kindStr == "BGM"){
										seKind = 1;
									}else if(kindStr == "VOICE"){
										seKind = 2;
									}else if(kindStr == "ALL"){
										seKind = 3;
									}else break;
									i = getResultOffset();
									string flagStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									bool flag = false;
									if(flagStr == "true" || flagStr == "TRUE"){
										flag = true;
									}else if(flagStr == "false" || flagStr == "FALSE"){
										flag = false;
									}else break;
									i = getResultOffset();
									break;
								}
								/*音量変更*/
								case 24:
								{
									// A kind and a name word are required, and the name is only
									// passed over. Volume is clamped to -1 to 1 and the time to
									// 0.01-30. setMessageCommand receives the kind as its int
									// argument, the volume as its float argument and -1 as the
									// first vector component.
									string seStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									int seCmdKind = 0;
									if(seStr == "SE"){
										seCmdKind = 0;
									}else if(seStr == "BGM"){
										seCmdKind = 1;
									}else if(seStr == "VOICE"){
										seCmdKind = 2;
									}else break;
									
									i = getResultOffset();
									String volumeName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();				/*音源名文字列はここでは使われない*/
									
									float seVol = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(seVol < -1.0f) seVol = -1.0f;
									if(seVol > 1.0f) seVol = 1.0f;
									
									float time = getValue(str, i);
									if(getResultOffset() != -1) i = getResultOffset();
									if(time < 0.01f) time = 0.01f;
									if(time > 30.0f) time = 30.0f;
									
									//-1で全体的な音量という扱い
									int re_volumeName = -1;
									setMessageCommand(this, j, null, new float[]{re_volumeName, 0.0f, 0.0f}, null, time, seCmdKind, seVol, null);
									break;
								}
								case 25:
								{
									// Checks a kind, a name and two numbers, clamping the first to
									// -3 to 3 and the second to 0.01-30, and moves past them.
									string seStr = getWord(str, i);
									if(getResultOffset() == -1) break;
									int seCmdKind = 0;
									if(seStr == "SE"){
										seCmdKind = 0;
									}else if(seStr == "BGM"){
										seCmdKind = 1;
									}else if(seStr == "VOICE"){
										seCmdKind = 2;
									}else break;
									
									i = getResultOffset();
									string balName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									balName += string.Empty;

									float panValue = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(panValue < -3.0f) panValue = -3.0f;
									if(panValue > 3.0f) panValue = 3.0f;
									
									float time = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									if(time < 0.01f) time = 0.01f;
									if(time > 30.0f) time = 30.0f;
									break;
								}
								
								/*フェードアウト後にシーンを切り替える*/
								case 26:
								{
									// Unlike the other fades, the colour channels are taken as 0-1
									// and only clamped, so 0.5 stays 0.5 and 255 becomes 1. The
									// optional speed is clamped to 0.02-10, and the scene name is
									// handed over after the fade-out starts.
									string sceneName = getWord(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									
									float[] c = new float[4];
									
									c[0] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[0] = Mathf.Clamp01(c[0]);

									c[1] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[1] = Mathf.Clamp01(c[1]);

									c[2] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[2] = Mathf.Clamp01(c[2]);

									c[3] = getValue(str, i);
									if(getResultOffset() == -1) break;
									i = getResultOffset();
									c[3] = Mathf.Clamp01(c[3]);
									
									float s = getValue(str, i);
									if(getResultOffset() == -1){
										MainSystemCore.Instance.setFadeColor(new Color(c[0], c[1], c[2], c[3]));
										MainSystemCore.Instance.startFade(FadeMode.Out);
										MainSystemCore.Instance.setFadeSceneChangeName(sceneName);
									}else{
										i = getResultOffset();
										if(s < 0.02f) s = 0.02f;
										if(s > 10.0f) s = 10.0f;
										MainSystemCore.Instance.setFadeSpeed(s);
										MainSystemCore.Instance.setFadeColor(new Color(c[0], c[1], c[2], c[3]));
										MainSystemCore.Instance.startFade(FadeMode.Out);
										MainSystemCore.Instance.setFadeSceneChangeName(sceneName);
									}
									break;
								}

								case 27:
								{
									// Only true or false, in lower or upper case, are passed to
									// setMessageDestroy; any other word drops the command.
									string jugString = getWord(str, i);
									if(getResultOffset() == -1) break;
									if(jugString == "true" || jugString == "TRUE"){
										setMessageDestroy(null, true);
									}else if(jugString == "false" || jugString == "FALSE"){
										setMessageDestroy(null, false);
									}else break;
									i = getResultOffset();
									break;
								}
								
								// A table index with no case here still counts as matched, and the
								// ']' scan does the rest.
								default:
								{
									break;
								}
								}
								// strID records the matched index for the debug line, and break
								// stops the table search at the first match.
								strID = j;
								break;
							}
						}
						// Logs the name with its index, or -1 when nothing matched. An unmatched
						// name still goes through the ']' handling below.
						MainSystemCore.debugPrint("command:" + BackwordString + "," + strID);
					}
					/*スペースがない場合一文字ずつアクセス*/
					for(;i < str.Length;i++)
					{
						// Scans forward from wherever argument parsing stopped to the closing ']',
						// then resets textBoxStrCount so the next read starts just after it.
						// Example: offset 10 with ']' at index 25 gives a count of 16.
						if(str[i] == ']'){
							textBoxStrCount = i + 1 - textBoxOffset;
							// An avatar request or a forced window end pauses the message and
							// returns 0x02.
							if(
								(isAvatarDemanded) ||
								(isCommandEnd) 
								){
								setMessageStop(true);
								
								return (char)0x02;
							}
							// The order of these checks matters: a pending object load wins over a
							// colour change, which wins over the stop and wait states.
							if(isObjectDemanded){
								return (char)0x02;
							}else if(colorStr != null){
								return (char)0;
							}else if(isStopCommand){
								fTextStatus = TextBoxSatus.SkipBlockEnd;
								return (char)0;
							}else if(isTextAnimation){
								fTextStatus = TextBoxSatus.WaitCommand;
								return (char)0;
							}
							
							// After a log command, the log offset is recorded just past the ']',
							// or one further when a newline follows, so the log entry starts at
							// the text.
							if(fLog == true){
								/*改行文字の場合はスキップしておく*/
								if(textBoxOffset + textBoxStrCount < str.Length && str[textBoxOffset + textBoxStrCount] == '\n'){
									setMessageLogOffset(null, textBoxStrCount + 1);
								}else{
									setMessageLogOffset(null, textBoxStrCount);
								}
							}
							
							// A newline follows the command. Before any text has been shown, every
							// newline in a row is skipped, and a following '[' is handled by a
							// recursive call; otherwise the text begins at that character.
							if(textBoxOffset + textBoxStrCount < str.Length && str[textBoxOffset + textBoxStrCount] == '\n'){
								if(fMessageBoot == false){
									while(textBoxOffset + textBoxStrCount < str.Length)
									{
										if(str[textBoxOffset + textBoxStrCount] != '\n')break;
										else textBoxStrCount++;
									}
									// Commands in a row are handled by recursion, one command per
									// call level.
									if(textBoxOffset + textBoxStrCount < str.Length && str[textBoxOffset + textBoxStrCount] == '[') return checkCommand(str);

									fMessageBoot = true;
									if(fUnlockPopUpWait == false){
										setMessageWindowPopUp(false);
										fUnlockPopUpWait = true;
									}
									return str[textBoxOffset + textBoxStrCount++];
								}else if(checkLineText(str, (textBoxOffset + textBoxStrCount))){
									if(!fUnlockPopUpWait){
										setMessageWindowPopUp(false);
										fUnlockPopUpWait = true;
									}
									return str[textBoxOffset + textBoxStrCount];
								}else{
									textBoxStrCount++;
									return checkCommand(str);
								}
							}else if(textBoxOffset + textBoxStrCount < str.Length && str[textBoxOffset + textBoxStrCount] == '[') return checkCommand(str);
							else{
								//MessageBoxの終端判定
								if(textBoxOffset + textBoxStrCount == str.Length) return (char)0;
								
								// Text begins here unless a wait command is pending, in which case
								// the status becomes WaitCommand and 0 is returned.
								fMessageBoot = true;
								if(isTextAnimation){
									fTextStatus = TextBoxSatus.WaitCommand;
									return (char)0;
								}
								if(fUnlockPopUpWait == false){
									setMessageWindowPopUp(false);
									fUnlockPopUpWait = true;
								}
								return str[textBoxOffset + textBoxStrCount++];
							}
						}
					}
				}else{
					// Reached when ']' comes before any space. The name is then never looked up in
					// commTbl and the local flags keep their starting values, so only a non-null
					// colorStr changes the outcome; the rest matches the space branch.
					if(str[i] == ']'){
						textBoxStrCount = i + 1 - textBoxOffset;
						if(isAvatarDemanded){
							setMessageStop(true);
							
							return (char)0x02;
						}
						if(isObjectDemanded){
							return (char)0x02;
						}else if(colorStr != null){
							return (char)0;
						}else if(isStopCommand){
							fTextStatus = TextBoxSatus.SkipBlockEnd;
							return (char)0;
						}else if(isTextAnimation){
							fTextStatus = TextBoxSatus.WaitCommand;
							return (char)0;
						}
						if(textBoxOffset + textBoxStrCount < str.Length && str[textBoxOffset + textBoxStrCount] == '\n'){
							if(fMessageBoot == false){
								while(textBoxOffset + textBoxStrCount < str.Length)
								{
									if(str[textBoxOffset + textBoxStrCount] != '\n')break;
									else textBoxStrCount++;
								}
								if(textBoxOffset + textBoxStrCount < str.Length && str[textBoxOffset + textBoxStrCount] == '[') return checkCommand(str);
								
								fMessageBoot = true;
								if(fUnlockPopUpWait == false){
									setMessageWindowPopUp(false);
									fUnlockPopUpWait = true;
								}
								return str[textBoxOffset + textBoxStrCount++];
							}else if(checkLineText(str, (textBoxOffset + textBoxStrCount))){
								if(!fUnlockPopUpWait){
									setMessageWindowPopUp(false);
									fUnlockPopUpWait = true;
								}
								return str[textBoxOffset + textBoxStrCount];
							}else{
								textBoxStrCount++;
								return checkCommand(str);
							}
						}else if(textBoxOffset + textBoxStrCount < str.Length && str[textBoxOffset + textBoxStrCount] == '[') return checkCommand(str);
						else{
							//MessageBoxの終端判定
							if(textBoxOffset + textBoxStrCount == str.Length) return (char)0;
							
							fMessageBoot = true;
							if(isTextAnimation){
								fTextStatus = TextBoxSatus.WaitCommand;
								return (char)0;
							}
							if(fUnlockPopUpWait == false){
								setMessageWindowPopUp(false);
								fUnlockPopUpWait = true;
							}
							return str[textBoxOffset + textBoxStrCount++];
						}
					}else BackwordString += str[i++];
				}
			}
		}
		//コマンドでもっっと判定
		fMessageBoot = true;
		// Reached when the cursor is not at "[comm:" or when no closing ']' was found. The
		// character at the cursor is returned as text, which also starts the message.
		if(fUnlockPopUpWait == false){
			setMessageWindowPopUp(false);
			fUnlockPopUpWait = true;
		}
		//MessageBoxの終端判定
		return str[textBoxOffset + textBoxStrCount++];
	}
}
}
