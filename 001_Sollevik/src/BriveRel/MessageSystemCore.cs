/*
 * Drives a scripted text window in Unity, fed either by addMessage calls followed by run(), or by
 * demandNewMessage, whose request Update applies once no message commands remain. It instantiates
 * a window prefab chosen by name, collects its "Line0".."LineN-1" text boxes, and wraps each
 * queued string in a MessageObject child. Update then moves through an integer state machine in
 * `process`: show the window, fill lines, feed pages by scroll, wipe or alpha fade, move to the
 * next message, and finally tear down, with states 12 to 14 turning finished windows into a
 * scrolling log. Pages advance on a press of the window, on auto text, or on the global auto-play
 * interval. relatingObject can pin the window beside another object's screen position every frame,
 * and destroy() unregisters this instance from the other managers and re-enables touch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using App.Util;
using BattleServer.Shared.UnityWrap;
using Sy.Util;

namespace BriveRel
{
public class MessageSystemCore : MonoBehaviour
{
	public enum FormFeedType { CR_LF, Scroll, AlphaClear }

	/// <summary>
	/// Length in seconds of the log scroll animations in states 13 and 14, and of the log colour
	/// fade in executeColorFade.
	/// </summary>
	private const float SCROLL_TIME = 0.18f;
	
	public Vector2 textBoxOrigin = new Vector2(-10000.0f, -10000.0f);
	
	public GameObject textBoxObject;
	
	/// <summary>
	/// Prefab candidates. createTextWindow and state 12 instantiate the one whose name equals
	/// textBoxWindowName, and log an error when none matches.
	/// </summary>
	public GameObject[] textBoxWindowObjects;
	
	public string textBoxWindowName;
	
	/// <summary>
	/// Reported by getWindowSize; state 12 replaces it with preservationLog's width when that width
	/// is positive.
	/// </summary>
	public int lineWidth = 16;
	
	/// <summary>
	/// Number of display lines. It sizes textBox, basePos and col, and names the children
	/// "Line0".."Line{lineCount-1}" that are looked up; a missing child leaves a null entry.
	/// </summary>
	public int lineCount = 1;
	
	/// <summary>
	/// One component per screen line, top first. State 9 rotates this array after each scroll, so
	/// index 0 remains the top line even though the objects move.
	/// </summary>
	protected OtherObjectActionCore[]   textBox;
	
	/// <summary>
	/// Added to the computed line pitch in setLineSpace; setWindowSize truncates it to an int, so a
	/// value below 1 adds nothing there.
	/// </summary>
	public float lineSpacing = 0.2f;
	
	/// <summary>
	/// Extra width and height, in the same units as font size, added by setWindowSize.
	/// </summary>
	public Vector2 windowSizePadding;
	
	/// <summary>
	/// When set, state 12 keeps the new window in place and slides every older log window (state
	/// 14). Otherwise it places the new window below the previous one and scrolls this whole object
	/// (state 13).
	/// </summary>
	public bool fLogScrollReverse;
	
	/// <summary>
	/// When set, log windows are spaced by logSpace alone. Otherwise the gap also includes half the
	/// height of each neighbouring window.
	/// </summary>
	public bool fPublicLogSpace;
	
	/// <summary>
	/// Vertical gap between log windows. State 12 replaces it with preservationLog's space when
	/// that value is zero or more.
	/// </summary>
	public float logSpace = 40.0f;
	
	/// <summary>
	/// With TextDisplayType.Once, onceDisplay runs as soon as a page or line is started, so text is
	/// demanded without waiting.
	/// </summary>
	public TextDisplayType textDisp;
	
	public FormFeedType formFeed = FormFeedType.Scroll;
	
	public bool fAutoTextSetting;
	
	/// <summary>
	/// When set, page feeds (state 2) and message ends (state 3) advance after textAutoFormFeedTime
	/// seconds without a press.
	/// </summary>
	public bool textAuto;
	
	public float textAutoFormFeedTime;
	
	/// <summary>
	/// Seconds accumulated toward textAutoFormFeedTime. Reset to 0 each time the limit is reached;
	/// states 2 and 3 share it.
	/// </summary>
	float textAutoFormFeedATime;
	
	/// <summary>
	/// Alpha change per second in states 4, 10 and 11. For example, 1.0 fades an opaque line out in
	/// one second and 2.0 in half a second.
	/// </summary>
	public float alphaClearTime = 1.0f;
	
	// Log window auto fade
	public bool fLogWindowAutoFade;
	
	/// <summary>
	/// Read by updateAnchorPosition; None leaves the window's x untouched.
	/// </summary>
	public MessageWindowAnchor   logWindowAnchor;
	
	public float logWindowAnchorSpace;
	
	/// <summary>
	/// When set, a finished log scroll adds a screen-sized BoxCollider and turns on fLogMode, which
	/// enables drag scrolling in Update. It also stops startColorFade from running.
	/// </summary>
	public bool fLogWindowScroll;
	
	/// <summary>
	/// Fraction of the UIRoot height added to the bottom edge when state 12 checks whether the new
	/// window lies low enough to need scrolling into view.
	/// </summary>
	public float logOriginAdd;
	
	
	public bool fMessageObject;
	
	/// <summary>
	/// Kept equal to messageObject.Length by addMessage.
	/// </summary>
	public int messageObjectSize;
	
	/// <summary>
	/// Parallel to messageFileName, with null entries. Update does nothing until it is non-null,
	/// and state 6 compares its length with messageLengthBak to detect messages added late.
	/// </summary>
	public GameObject[] messageObject;
	
	public string[] messageObjectPath;
	
	/// <summary>
	/// Each entry is handed to a new MessageObject in run() as its message string.
	/// </summary>
	public string[] messageFileName;
	
	/// <summary>
	/// One MessageObjectCore per non-null messageFileName entry, in order. messageObjectCount
	/// indexes it, and state 5 destroys and nulls each finished entry.
	/// </summary>
	List<MessageObjectCore> message;
	
	/// <summary>
	/// Current state of Update's switch. Start→run sets it to 0; 1 starts a message, 2 fills lines,
	/// 3 waits after a message, 4 fades it out, 5 moves to the next, 6 ends, 7 and 8 dismiss, 9
	/// scrolls, 10 and 11 fade lines, and 12 to 14 handle the log.
	/// </summary>
	int process = 1;
	
	/// <summary>
	/// Index of the line now being filled. Reaching lineCount means the page is full and state 2
	/// waits for a feed.
	/// </summary>
	int messageLineCount;
	
	int messageObjectCount;
	
	/// <summary>
	/// Character position in the current message where the next line continues, built up by adding
	/// each line's getTextBoxOffset when it is not -1.
	/// </summary>
	int offset;
	
	
	/// <summary>
	/// Resting position of each line, captured when the window is built (localPosition if isNGUI,
	/// else world position). State 9 uses it to end the scroll and to reset the recycled line.
	/// </summary>
	Vector3[]    basePos;
	/// <summary>
	/// Line pitch written by setLineSpace; in state 9 it is both the scroll distance and the scroll
	/// speed factor.
	/// </summary>
	protected float   spaceY;
  
  /// <summary>
  /// Brightness multiplier the newest log window ends at. With 0.5, its RGB halves over
  /// SCROLL_TIME.
  /// </summary>
  public float autoFadeCoefficient = 0.5f;
  
	/// <summary>
	/// Restores auto text off and the default speed. Called when state 0 starts a display and again
	/// from destroy().
	/// </summary>
	void initializeFlagment()
	{
		textAuto = false;
		speed = 0.015f;
	}
	
	public TextDisplayType getextDisplayType
	{
		get {return textDisp;}
	}
	
	public int getProcessNumber()
	{
		return process;
	}
	
	/// <summary>
	/// A negative waitTime, which is the default, keeps the current textAutoFormFeedTime.
	/// </summary>
	public void setAutoText(bool flag, float waitTime  = -1)
	{
		textAuto = flag;
		if (waitTime >= 0) {
			textAutoFormFeedTime = waitTime;
		}
	}
	
	/// <summary>
	/// When true, state 6 moves to state 7 and waits to dismiss. When false, state 6 destroys this
	/// object right away.
	/// </summary>
	bool fDestroy;
	
	public void setMessageDestroy(bool flag)
	{
		fDestroy = flag;
	}
	
	/// <summary>
	/// While set, presses do not advance text and the auto-play interval in Update does not fire.
	/// </summary>
	bool fMessageSkipProhibition;
	
	public void setMessageSkipProhibition(bool flag)
	{
		fMessageSkipProhibition = flag;
	}
	
	public bool isMessageSkipProhibition()
	{
		return fMessageSkipProhibition;
	}
	
	public bool fDataLink;
	
	public int dataLinkSize;
	
	public int[] dataLinkCore;
	
	/// <summary>
	/// Second text source. Lines read from it only when message has no current entry; run() sets it
	/// to null.
	/// </summary>
	public string[] dataLinkText;
	
	/// <summary>
	/// Index into dataLinkText. run() sets it to -1 when at least one message was created, so state
	/// 5's increment brings it back to 0.
	/// </summary>
	int dataLinkTextCount;
	
	public bool fMessageWindow;
	
	public bool fLogWindow;
	
	/// <summary>
	/// Colour of each line captured in state 1. State 11 fades alpha back up to col[i].a.
	/// </summary>
	Color[]	col;

	float    speed = 0.015f;
	
	public void setSpeed(float spd)
	{
		speed = spd;
	}
	
	public float getSpeed {
		get { return speed; }
	}
	
	/// <summary>
	/// Rescales the window to fit width+2 character columns and height lines. With width 16, height
	/// 2, font size 20, lineSpacing 0.2 and padding (10,10): wmw = 18*20+10 = 370 and wmh =
	/// 2*(20+0)+40+10 = 90. The font size comes from the last line, in a run from index 0, that has
	/// a TextMesh. The method does nothing when both sizes are ≤0 or no font size is found.
	/// </summary>
	public virtual void setWindowSize(int width, int height)
	{
		if ((width <= 0 && height <= 0) || textBox == null || textWindowObj == null) return;
		
		OtherObjectAction   wincom = textWindowObj.GetComponent<OtherObjectAction>();
		if (wincom == null) return;
		
		int	fontsize = 0;
		for (int i=0; i < textBox.Length; i++) {
			GameObject	obj = null;
			if (textBox!=null&&textBox[i]!=null)  obj = textBox[i].gameObject;
			if (obj == null) break;
			OtherObjectAction   tboxcom = obj.GetComponent<OtherObjectAction>();
			if (tboxcom == null ||
			    tboxcom.GetComponent<TextMesh>() == null) break;
			fontsize = tboxcom.GetComponent<TextMesh>().fontSize;
			
		}
		if (fontsize == 0) return;
		
		width += 2;
		// The scale is the target size divided by what getDimensions reports for the window.
		Vector2 wmlen = OtherObjectActionCore.getDimensions(textWindowObj);
		int	wmw = width * fontsize + (int)windowSizePadding.x;
		int	wmh = height * (((int)fontsize) + (int)lineSpacing) + 2 * fontsize + (int)windowSizePadding.y;
		textWindowObj.transform.localScale = new Vector3(wmw / wmlen.x, wmh / wmlen.y, 1);
	}
	
	public Vector2 getWindowSize {
		get {return new Vector2(lineWidth, lineCount); }
	}
	
	public void setDepth(GameObject   obj, int   value)
	{
		if (obj == null) return;
		
		OtherObjectAction	objCom = obj.GetComponent<OtherObjectAction>();
		if (objCom == null) return;
		
		objCom.setObjectLayer(obj, value);
		for (int i=0; i < obj.transform.childCount; i++) {
			GameObject	cobj = obj.transform.GetChild(i).gameObject;
			if (cobj == null) continue;
			objCom = cobj.GetComponent<OtherObjectAction>();
			if (objCom != null) setDepth(cobj, value+1);
		}
	}
	
	/// <summary>
	/// Skips work when the depth is unchanged unless forced. The window builders force it because
	/// each new window starts at its prefab's depth.
	/// </summary>
	public void setDepth(int value, bool forced = false)
	{
		if (depth == value && forced == false) return;
		depth = value;
		setDepth(textWindowObj, depth);
	}
	
	public int getDepth()
	{
		return depth;
	}
	
	/// <summary>
	/// Requires textWindowObj, which exists only after a window prefab was found; setPosition,
	/// addPosition and setScale all assume it.
	/// </summary>
	public void setPosition(Vector3 vec)
	{
    textWindowObj.transform.localPosition = vec;
	}
	
	public void addPosition(Vector3 vec)
	{
		textWindowObj.transform.localPosition += vec;
	}
	
	public void setScale(Vector3 scale)
	{
		textWindowObj.transform.localScale = scale;
	}
	
	public void setVisible(bool flag)
	{
		setVisible(textWindowObj, flag);
	}
	
	/// <summary>
	/// Enables or disables NGUI widgets and renderers on obj and every descendant, rather than
	/// calling SetActive, so the objects keep updating while hidden.
	/// </summary>
	public void setVisible(GameObject obj, bool flag)
	{
		if (obj == null) return;
		
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite != null) sprite.enabled = flag;
		UI2DSprite sprite2d = obj.GetComponent<UI2DSprite>();
		if (sprite2d != null) sprite2d.enabled = flag;
		UITexture texture = obj.GetComponent<UITexture>();
		if (texture != null) texture.enabled = flag;
		UILabel label = obj.GetComponent<UILabel>();
		if (label != null) label.enabled = flag;
		if (obj.transform.GetComponent<Renderer>() != null) {
			obj.transform.GetComponent<Renderer>().enabled = flag;
		} else {
			TextMesh   tm = obj.GetComponent<TextMesh>();
			if (tm != null && tm.GetComponent<Renderer>() != null) {
				tm.GetComponent<Renderer>().enabled = flag;
			}
		}
		
		for (int i=0; i < obj.transform.childCount; i++) {
			setVisible(obj.transform.GetChild(i).gameObject, flag);
		}
	}
	
	/// <summary>
	/// Sizes outside 8..128 are ignored. Each line's UILabel and TextMesh are both updated when
	/// present.
	/// </summary>
	public void setTextFontSize(int size)
	{
		if (size < 8 || size > 128) return;
		for (int i=0; i < textBox.Length; i++) {
			UILabel ngui = textBox[i].gameObject.GetComponent<UILabel>();
			if (ngui != null) {
				ngui.fontSize = size;
			}
			TextMesh tm = textBox[i].gameObject.GetComponent<TextMesh>();
			if (tm != null) {
				tm.fontSize = size;
			}
		}
	}
	
	/// <summary>
	/// Jumps to state 7 with fFeedWait set, so the next Update dismisses the window without waiting
	/// for a press.
	/// </summary>
	public void forcedDestroy()
	{
		process = 7;
		fFeedWait = true;
	}
	
	/// <summary>
	/// When false, a press cannot feed a full page in state 2; auto text and auto-play still can.
	/// </summary>
	bool fLineFeed = true;
	
	public void setLineFeed(bool flag)
	{
		fLineFeed = flag;
	}
	
	/// <summary>
	/// Also sets the skip prohibition, so stopping the lines blocks presses and auto-play as well.
	/// </summary>
	public void setMessageStop(bool flag)
	{
		if (textBox == null) return;
		for (int i=0; i < textBox.Length; i++) {
			textBox[i].setMessageStop(flag);
		}
		fMessageSkipProhibition = flag;
	}
	
	/// <summary>
	/// Target the window follows; relatingObjVec is the extra offset and relatingAnchor the bit
	/// field read in relatingObjectProcess.
	/// </summary>
	GameObject	relatingObj;
	
	Vector3		relatingObjVec;
	
	int			relatingAnchor = -1;
	
	/// <summary>
	/// Camera that renders the target; screenCamera renders the window itself.
	/// </summary>
	Camera		relatingCamera;
	
	Camera		screenCamera;
	
	/// <summary>
	/// Divisors turning offsets into viewport fractions: the UIRoot width and height when the
	/// window is on an NGUI camera, otherwise orthographicSize for both.
	/// </summary>
	Vector2		screen;
	
	bool		fSolidModel;
	
	/// <summary>
	/// Captures the cameras and screen size once, resets the window to local origin and positions
	/// it at once; Update repeats the positioning while not in log mode. A null obj clears the link
	/// and returns, and relatingObjectProcess then does nothing.
	/// </summary>
	public void relatingObject(GameObject   obj, Vector3 vec, int   anchor)
	{
		relatingObj = obj;
		if (relatingObj == null) return;
		
		relatingObjVec = vec;
		relatingAnchor = anchor;
		fSolidModel = GameObjectMGR.Instance.hasSolidModelObject(relatingObj);
		
		screenCamera = MainSystemCore.Instance.getObjectProjectionCamera(textWindowObj);
		
		if (MainSystemCore.Instance.isNGUICamera(screenCamera)) {
			UIRoot uiRoot = MainSystemCore.Instance.getUIRoot(textWindowObj) as UIRoot;
			if (uiRoot != null) {
				// Width follows the aspect ratio; for example, 720 * 16/9 gives 1280.
				var	UIAspect = SafeScreen.aspect;
				screen.Set(uiRoot.manualHeight * UIAspect, uiRoot.manualHeight);
			}
		} else {
			screen.Set(screenCamera.orthographicSize, screenCamera.orthographicSize);
		}
		
		relatingCamera = MainSystemCore.Instance.getObjectProjectionCamera(relatingObj);
		
		textWindowObj.transform.localPosition = Vector3.zero;
		
		relatingObjectProcess();
	}
	
	/// <summary>
	/// Depth-first search that returns the first SkinnedMeshRenderer found on obj or its
	/// descendants.
	/// </summary>
	SkinnedMeshRenderer getSkinnedMeshRenderer(GameObject   obj)
	{
		if (obj == null) return null;
		
		SkinnedMeshRenderer	smr = obj.GetComponent<SkinnedMeshRenderer>();
		if (smr != null) return smr;
		
		for (int i=0; i < obj.transform.childCount; i++) {
			smr = getSkinnedMeshRenderer(obj.transform.GetChild(i).gameObject);
			if (smr != null) return smr;
		}
		return null;
	}
	
	/// <summary>
	/// Estimates the target's size (objlen) and centre offset (voff) with per-camera scale factors.
	/// It then pushes the anchor offset out by a multiple of half the target's size and by half the
	/// window's size, turns that into pixels, adds it to the target's screen point and places the
	/// window there in world space.
	/// </summary>
	void relatingObjectProcess()
	{
		if (process == 7 || relatingObj == null
		    || relatingCamera == null || screenCamera == null) return;
		
		Vector3		gmvec = Vector3.zero;
		Vector2		objlen = Vector2.zero;
		Vector3		voff = Vector3.zero;
		bool		fUICamera = false;
		if (MainSystemCore.Instance.isNGUICamera(screenCamera)) {
			fUICamera = true;
		}
		
		// Target on an NGUI camera: size from a BoxCollider, else from skinned bounds reduced by
		// 20%, else from getDimensions for flat objects.
		if (MainSystemCore.Instance.isNGUICamera(relatingCamera)) {
			if (fSolidModel) {
				objlen.x = 0.0f;
				objlen.y = 0.0f;
				BoxCollider	bc = relatingObj.GetComponent<BoxCollider>();
				if (bc != null) {
					objlen.x = bc.size.x * relatingObj.transform.localScale.x;
					objlen.y = bc.size.y * relatingObj.transform.localScale.y;
					voff.x = bc.center.x * relatingObj.transform.localScale.x;
					voff.y = bc.center.y * relatingObj.transform.localScale.y;
				} else {
					SkinnedMeshRenderer	smr = getSkinnedMeshRenderer(relatingObj);
					if (smr != null) {
						objlen.x = smr.bounds.size.x * relatingObj.transform.localScale.x;
						objlen.y = smr.bounds.size.y * relatingObj.transform.localScale.y;
						voff.x = smr.gameObject.transform.localPosition.x * relatingObj.transform.localScale.x;
						voff.y = smr.gameObject.transform.localPosition.y * relatingObj.transform.localScale.y;
						
						objlen *= 0.8f;
					}
				}
			} else {
				objlen = OtherObjectActionCore.getDimensions(relatingObj);
				objlen.x *= relatingObj.transform.localScale.x;
				objlen.y *= relatingObj.transform.localScale.y;
				
				// Converts the NGUI-space size into screenCamera's orthographic units when the
				// window is not on an NGUI camera.
				if (fUICamera == false && MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>() != null) {
					var   UIAspect = SafeScreen.aspect;
					var   uisize = new Vector2(MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>().manualHeight * UIAspect, MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>().manualHeight);
					objlen.x /= uisize.x / screenCamera.orthographicSize;
					objlen.y /= uisize.y / screenCamera.orthographicSize;
				}
			}
		} else if (UICameraMGR.Instance.getObject().GetComponent<Camera>().Equals(relatingCamera)) {
			if (fSolidModel) {
				objlen.x = 0.0f;
				objlen.y = 0.0f;
				BoxCollider	bc = relatingObj.GetComponent<BoxCollider>();
				if (bc != null) {
					objlen.x = bc.size.x * relatingObj.transform.localScale.x;
					objlen.y = bc.size.y * relatingObj.transform.localScale.y;
					voff.x = bc.center.x * relatingObj.transform.localScale.x;
					voff.y = bc.center.y * relatingObj.transform.localScale.y;
					if (fUICamera) {
						objlen *= 35;
						voff *= 35;
					} else {
						objlen *= 0.45f;
						voff *= 0.45f;
					}
				} else {
					SkinnedMeshRenderer	smr = getSkinnedMeshRenderer(relatingObj);
					if (smr != null) {
						objlen.x = smr.bounds.size.x * relatingObj.transform.localScale.x;
						objlen.y = smr.bounds.size.y * relatingObj.transform.localScale.y;
						voff.x = smr.gameObject.transform.localPosition.x * relatingObj.transform.localScale.x;
						voff.y = smr.gameObject.transform.localPosition.y * relatingObj.transform.localScale.y;
					}
					
					if (fUICamera) {
						objlen *= 5;
						voff *= 5;
					} else {
						objlen *= 0.45f;
						voff *= 0.45f;
					}
				}
			} else {
				if (fUICamera) {
					objlen = OtherObjectActionCore.getDimensions(relatingObj) * 37;
				} else {
					objlen = OtherObjectActionCore.getDimensions(relatingObj) / 2;
					objlen.x *= 0.55f;
				}
				objlen.x *= relatingObj.transform.localScale.x;
				objlen.y *= relatingObj.transform.localScale.y;
			}
		} else if (MainCameraMGR.Instance.getObject().GetComponent<Camera>().Equals(relatingCamera)) {
			objlen.x = 0.0f;
			objlen.y = 0.0f;
			BoxCollider	bc = relatingObj.GetComponent<BoxCollider>();
			if (bc != null) {
				gmvec = relatingCamera.gameObject.transform.position - relatingObj.transform.position;
				float	zmag = 21/ Mathf.Abs(gmvec.z) * 60;
				objlen.x = bc.size.x * zmag * relatingObj.transform.localScale.x / 2;
				objlen.y = bc.size.y * zmag * relatingObj.transform.localScale.y / 2;
				voff.x = bc.center.x * zmag * relatingObj.transform.localScale.x * 0.5f;
				voff.y = bc.center.y * zmag * relatingObj.transform.localScale.y * 0.5f;
			} else {
				SkinnedMeshRenderer smr = getSkinnedMeshRenderer(relatingObj);
				if (smr != null) {
					gmvec = relatingCamera.gameObject.transform.position - relatingObj.transform.position;
					float	zmag = 21/ Mathf.Abs(gmvec.z) * 60;
					objlen.x = smr.bounds.size.x * zmag;
					objlen.y = smr.bounds.size.y * zmag;
					voff.x = smr.gameObject.transform.localPosition.x * relatingObj.transform.localScale.x * zmag * 0.4f;
					voff.y = smr.gameObject.transform.localPosition.y * relatingObj.transform.localScale.y * zmag * 0.4f;
				}
			}
			
			// Non-NGUI windows divide by width/(orthographicSize*1.15); width 1280 and size 5 give
			// a divisor of about 222.6.
			if (fUICamera == false) {
				objlen /= SafeScreen.width / (relatingCamera.orthographicSize * 1.15f);
				voff /= SafeScreen.width / (relatingCamera.orthographicSize * 1.15f);
			}
		}
		
		// Target's pixel position; its z is the depth used later by ScreenToWorldPoint.
		Vector3 objpos = relatingCamera.WorldToScreenPoint(relatingObj.transform.position);
		gmvec = relatingObjVec;
		// Bit 0x1 moves toward negative x and 0x2 toward positive x; 0x10 moves up and 0x20 down.
		// Bits 8–11 and 16–19 multiply half the target size. For example, anchor 0x10211 gives x
		// -= objlen.x (2 halves) and y += objlen.y/2.
		if ((relatingAnchor & 1) != 0) {
			gmvec.x -= objlen.x / 2 * ((relatingAnchor >> 8) & 15);
		} else if ((relatingAnchor & 2) != 0) {
			gmvec.x += objlen.x / 2 * ((relatingAnchor >> 8) & 15);
		}
		if ((relatingAnchor & 16) != 0) {
			gmvec.y += objlen.y / 2 * ((relatingAnchor >> 16) & 15);
		} else if ((relatingAnchor & 32) != 0) {
			gmvec.y -= objlen.y / 2 * ((relatingAnchor >> 16) & 15);
		}
		// Second pass with the window's own half size, so the window's edge rather than its centre
		// lands on the anchor point.
		if (fUICamera) {
			objlen = OtherObjectActionCore.getDimensions(textWindowObj);
		} else {
			objlen = OtherObjectActionCore.getDimensions(textWindowObj);
			objlen.x *= relatingObj.transform.localScale.x * 0.28f;
			objlen.y *= relatingObj.transform.localScale.y * 0.5f;
		}
		if ((relatingAnchor & 0x3) != 0) {
			if ((relatingAnchor & 0x1) != 0) {
				gmvec.x -= objlen.x / 2;
			} else if ((relatingAnchor & 0x2) != 0) {
				gmvec.x += objlen.x / 2;
			}
		}
		if ((relatingAnchor & 0xF0) != 0) {
			if ((relatingAnchor & 0x10) != 0) {
				gmvec.y += objlen.y / 2;
			} else if ((relatingAnchor & 0x20) != 0) {
				gmvec.y -= objlen.y / 2;
			}
		}
		
		// Turns the unit offset into pixels: screen.x 1280 and gmvec.x -128 give viewport -0.1,
		// which is -0.1 of the pixel width. Subtracting the viewport origin removes the camera
		// rect offset.
		Vector3 pos = screenCamera.ViewportToScreenPoint(new Vector3((gmvec.x + voff.x) / screen.x, (gmvec.y + voff.y) / screen.y, 0f))
			- screenCamera.ViewportToScreenPoint(Vector3.zero);
		
		gmvec = screenCamera.ScreenToWorldPoint(objpos + pos);
			
		// NGUI windows sit at z 0; other windows with z at or behind 0 are moved to z 3.
		if (fUICamera) {
			gmvec.z = 0.0f;
		} else if (gmvec.z <= 0) gmvec.z = 3.0f;
		if (textWindowObj != null) textWindowObj.transform.position = gmvec;
	}
	
	public void setTextBoxOrigin(Vector2 vec)
	{
		textBoxOrigin = vec;
	}
	
	public void setWindowPadding(Vector2 vec)
	{
		windowSizePadding = vec;
	}
	
	public void setWindowPopUp(bool flag)
	{
		// Set pop-up flag.
		if (textWindowObj == null || textWindowObj.GetComponent<OtherObjectAction>() == null) return;
		
		textWindowObj.GetComponent<OtherObjectAction>().fPopUpWait = flag;
	}
	
	/// <summary>
	/// Lowers lineYpos by one line pitch and stores the pitch in spaceY; this only applies when obj
	/// has a TextMesh. Font 36, characterSize 1 and scale 1 give spY 36, addSp = 36/236*20 ≈ 3.05,
	/// and with lineSpacing 0.2 a pitch of ≈3.25.
	/// </summary>
	public virtual float setLineSpace(GameObject obj, float lineYpos)
	{
		if (obj == null) return 0;
		TextMesh[] textM = obj.GetComponents<TextMesh>();
		if (textM != null && textM.Length > 0) {
			var   spY = textM[0].fontSize * textM[0].characterSize * obj.transform.localScale.y;
			var   addSp = spY / 236 * 20;
			lineYpos -= (addSp + lineSpacing);
			spaceY = addSp + lineSpacing;
		}
		return lineYpos;
	}
	
	/// <summary>
	/// Stops destroy() from running twice, for example from SkipAndExit and then OnDestroy.
	/// initializeMessage clears it.
	/// </summary>
	bool	fDestroyExe;
	
	/// <summary>
	/// Unregisters this instance from message commands and relating objects, removes avatar
	/// objects, resets auto text, and re-enables camera-mask and tutorial touch. It does not
	/// destroy the GameObject; callers do that. The casts require this component to be a
	/// MessageSystem.
	/// </summary>
	public void destroy()
	{
		if (gameObject == null) return;
		if (fDestroyExe) return;
		
		fDestroyExe = true;
		OtherObjectActionCore.removeAllMessageCommand((MessageSystem)this);
		RelatingObjectMGR.Instance.removeAll((MessageSystem)this);
		OtherObjectActionCore.removeAllAvatarObject();
		initializeFlagment();

    App.View.Common.CameraMask.touchEnabled = true;
    if(TutorialManager.Instance.IsTutorialRunning) TutorialManager.Instance.TouchEnabled = true;
  }
	
	/// <summary>
	/// Cleanup also runs when the object is destroyed by any other path; fDestroyExe keeps it from
	/// running twice.
	/// </summary>
	void OnDestroy()
	{
		destroy();
	}
	
	/// <summary>
	/// Pending replacement list; Update applies it and then sets it back to null.
	/// </summary>
	string[]	demandMessage;
	
	/// <summary>
	/// Stops every line so the current text halts. Update waits until no message commands remain,
	/// then runs initializeMessage, addMessage for each string, and run().
	/// </summary>
	public void demandNewMessage(string[] str)
	{
		if (str == null) return;
		demandMessage = str;
    
		if (textBox != null) {
			for (int i=0; i < textBox.Length; i++) {
				if (textBox[i] == null) continue;
				textBox[i].setMessageStop(true);
			}
		}
	}
	
	
	/// <summary>
	/// Rebuilds from scratch: y is reset to 0, all children are destroyed and a new window is
	/// built. Unity delays Destroy to the end of the frame, and deleteTextObject runs before the
	/// new window is parented, so the new window is not among the children destroyed. Lists are
	/// cleared and process is set to 0.
	/// </summary>
	public void initializeMessage()
	{
		Vector3	vec = transform.localPosition;
		vec.y = 0;
		transform.localPosition = vec;
		deleteTextObject();
		createTextWindow();
		messageObjectSize = 0;
		messageObject = null;
		messageObjectPath = null;
		messageFileName = null;
		dataLinkSize = 0;
		dataLinkCore = null;
		dataLinkText = null;
		message = null;
		process = 0;
		fRunning = false;
		fDestroyExe = false;
	}
	
	/// <summary>
	/// Accepted only in states 0 and 6. Each call grows the three parallel arrays by one; for
	/// example, two names become three entries with the new name last.
	/// </summary>
	public void addMessage(string   name)
	{
		if (process != 6 && process != 0) return;
		if (name == null || name.Length == 0) return;
		
		if (messageFileName != null && messageFileName.Length > 0) {
			string[]	str = messageFileName;
			messageFileName = new string[str.Length + 1];
			for (int i=0; i < str.Length; i++) {
				messageFileName[i] = str[i];
			}
			messageFileName[messageFileName.Length-1] = name;
			
			GameObject[]   obj = messageObject;
			messageObject = new GameObject[obj.Length + 1];
			for (int i=0; i < obj.Length; i++) {
				messageObject[i] = obj[i];
			}
			messageObject[messageObject.Length-1] = null;
			
			string[]	path = messageObjectPath;
			messageObjectPath = new string[path.Length + 1];
			for (int i=0; i < path.Length; i++) {
				messageObjectPath[i] = path[i];
			}
			messageObjectPath[messageObjectPath.Length-1] = null;
		} else {
			messageObject = new GameObject[1];
			messageObject[0] = null;
			messageObjectPath = new string[1];
			messageObjectPath[0] = null;
			messageFileName = new string[1];
			messageFileName[0] = name;
		}
		messageObjectSize = messageObject.Length;
	}
	
	bool	fRunning;
	
	/// <summary>
	/// Wraps each non-null messageFileName entry in a MessageObject parented to this object;
	/// fRunning is set only if at least one was made. Both arrays are read by messageObject's
	/// length, so they must stay parallel. Setting process to 0 lets state 0 show the window on the
	/// next Update.
	/// </summary>
	public void run()
	{
		MainSystemCore.debugPrint("message system running");
		
		fRunning = false;
		messageObjectCount = 0;
		dataLinkTextCount = 0;
		messageLineCount = 0;
		message = null;
		
		if (messageObject != null && messageObject.Length > 0) {
			message = new List<MessageObjectCore>();
			int Cnt = 0;
			GameObject	obj = null;
			for (int i=0; i < messageObject.Length; i++) {
				obj = null;
				if (messageFileName[i] == null) {
					continue;
				}
				string	str = messageFileName[i] as string;
				if (str != null) {
					obj = new GameObject();
					obj.AddComponent<MessageObject>();
					obj.gameObject.GetComponent<MessageObjectCore>().message = str;
				}
				if (obj != null) {
					GameObjectMGR.Instance.setParentObject(obj, gameObject);
					message.Add(obj.gameObject.GetComponent<MessageObjectCore>());
				}
				fRunning = true;
				Cnt++;
			}
			// -1 so that state 5, once the message list is used up, increments to index 0 before
			// checking dataLinkText.
			if (Cnt > 0) dataLinkTextCount--;
		}
		
		dataLinkText = null;
		
		process = 0;
	}
	
	int	logOffset;
	
	/// <summary>
	/// Negative values are ignored. State 1 adds it to offset once when a preserved log continues,
	/// unless onceDisplay already moved the offset.
	/// </summary>
	public void setLogOffset(int offset)
	{
		if (offset < 0) return;
		logOffset = offset;
	}
	
	/// <summary>
	/// Set when state 12 builds a fresh window, so state 1 continues the current message at offset
	/// instead of restarting it.
	/// </summary>
	bool	fPreservationLog;
	
	/// <summary>
	/// Values given to preservationLog and applied when state 12 advances: positive width and
	/// height only, and space only when zero or more.
	/// </summary>
	int	lineWidthTemp;
	int	lineCountTemp;
	int	logSpaceTemp;
	bool	fLogDispose;
	bool	fLogWaitCancel;
	
	/// <summary>
	/// Shows the first direct child named with "PageSend", stores the log settings and enters state
	/// 12. That state waits for input, then moves the window into the log and builds a new one.
	/// </summary>
	public void preservationLog(int width, int height, int space, bool logDispose, bool logWaitCancel)
	{
		if (textWindowObj == null) return;
		
		for (int i=0; i < textWindowObj.transform.childCount; ++i) {
			GameObject	obj = textWindowObj.transform.GetChild(i).gameObject;
			if (obj == null) continue;
			if (obj.name.Contains("PageSend")) {
				obj.SetActive(true);
				break;
			}
		}
		
		lineWidthTemp = width;
		lineCountTemp = height;
		logSpaceTemp = space;
		fLogDispose = logDispose;
		fLogWaitCancel = logWaitCancel;
		
		process = 12;
	}
	
	WindowAnchor		anchor;
	
	public WindowAnchor getWindowAnchor
	{
		get {return anchor;}
	}
	
	/// <summary>
	/// Only 0 and 1 are accepted, cast to WindowAnchor, and read by updateAnchorPosition.
	/// </summary>
	public void setWindowAnchor(int anchor)
	{
		if (anchor < 0 || anchor > 1) return;
		
		this.anchor = (WindowAnchor)anchor;
	}
	
	/// <summary>
	/// Takes effect the next time a window is built, in createTextWindow or state 12.
	/// </summary>
	public void changeWindowObject(string name)
	{
		textBoxWindowName = name;
	}
	
	/// <summary>
	/// Unity delays Destroy until the end of the frame, so childCount stays stable while this loop
	/// runs.
	/// </summary>
	void deleteTextObject()
	{
		for (int i=0; i < transform.childCount; i++) {
			if (transform.GetChild(i).gameObject == null) continue;
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	
	protected GameObject    textWindowObj;
	
	/// <summary>
	/// If no prefab matches the name, it logs and returns, leaving textWindowObj and textBox as
	/// they were. State 12 repeats this build inline, so any change here must be made there too.
	/// </summary>
	void createTextWindow()
	{
		fPreservationLog = false;
		if (string.IsNullOrEmpty(textBoxWindowName)) {
			textBoxWindowName = "NormalWindow";
		}
		var          textWindow = Array.Find(
			textBoxWindowObjects,
			a => a.name == textBoxWindowName);
		if (textWindow == null) {
			DebugWrap.LogError("Scenario Error => " + textBoxWindowName + " is not found");
			return;
		}
		
		if (textWindow != null) {
			textWindowObj = (GameObject)Instantiate(textWindow);
			var eventTrigger = NGUITools.AddMissingComponent<UIEventTrigger>(textWindowObj);
			// A press anywhere on the window sets the flag that IsTextBoxPressed consumes.
			EventDelegate.Set(eventTrigger.onPress, () => _isTextBoxPressed = true);

			textBox = new OtherObjectActionCore[lineCount];
			basePos = new Vector3[lineCount];
			for (int i = 0; i < lineCount; i++) {
				// Transform.Find with a plain name searches direct children only, so line objects
				// must sit right under the window root.
				Transform   tc = textWindowObj.transform.Find("Line" + i);
				if (tc != null) {
					textBox[i] = tc.GetComponent<OtherObjectActionCore>();
					basePos[i] = isNGUI ? tc.localPosition : tc.position;
				}
			}
			if (textWindowObj.GetComponent<OtherObjectAction>() != null) {
				fNGUIObject = textWindowObj.GetComponent<OtherObjectAction>().isNGUIComponent;
			}
			setWindowPopUp(true);
			// After renaming, every object in the tree is prefixed with this object's name and
			// "/", for example "Talk/MessageWindow" and "Talk/Line0". The window stays inactive
			// until state 0.
			textWindowObj.name = "MessageWindow";
			addObjectName(textWindowObj, name + "/");
			GameObjectMGR.Instance.setParentObject(textWindowObj, gameObject);
			textWindowObj.gameObject.SetActive(false);
			setWindowObjectStartPosition();
			setDepth(depth,true);
		}
	}
	
	public int originNGUILayer;
	
	/// <summary>
	/// When set, Update forces the window's local z to -2210 every frame.
	/// </summary>
	bool	fNGUIObject;
	
	public int	depth;
	
	/// <summary>
	/// Cuts the name at the last "(Clone)", dropping it and anything after it, so "Talk(Clone)"
	/// becomes "Talk" and the window prefixes use the plain name. Names shorter than "(Clone)" are
	/// left as they are.
	/// </summary>
	void Awake()
	{
		string removeStr = "(Clone)";
		var chara = name.ToCharArray();
		for (var i = chara.Length - removeStr.Length; i >= 0; --i) {
			if (i + removeStr.Length > chara.Length) continue;
			var str = new string(chara, i, removeStr.Length);
			if (str.Equals(removeStr)) {
				name = name.Substring(0, i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Builds the window before run() so that state 0 has a window to show.
	/// </summary>
	void Start()
	{
		createTextWindow();
		run();
	}
	
	float	startPositionAdd;
	
	/// <summary>
	/// UIRoot height recorded by updateAnchorPosition and used for the log limits; it stays 0 until
	/// that method finds a UIRoot.
	/// </summary>
	float	screenHeight;
	
	/// <summary>
	/// Used only for reverse log scrolling with fixed spacing: the window is pushed down so its top
	/// (y + logSpace/2) is not above screenHeight/2. With height 720, logSpace 40 and y 350, 370
	/// &gt; 360, so y becomes 340.
	/// </summary>
	void setWindowObjectStartPosition()
	{
		if (fLogScrollReverse == false)  return;
		
		Vector3 vec = textWindowObj.transform.localPosition;
		if (fPublicLogSpace) {
			if (vec.y + logSpace/2 > screenHeight/2) {
				vec.y -= (vec.y + logSpace/2) - screenHeight/2;
			}
		}
		textWindowObj.transform.localPosition = vec;
	}
	
	/// <summary>
	/// Places the window horizontally from half its width (wwin). Center puts it at wwin - space on
	/// the left or space - wwin on the right. The other anchors measure from the screen edge:
	/// wscreen 1280, wwin 200 and space 20 give x = -420 on the left. Nothing moves without a
	/// UIRoot or when the window has zero size.
	/// </summary>
	public void updateAnchorPosition()
	{
		if (textWindowObj == null) return;
		
		float wscreen = 0, wwin = 0, hwin = 0;
		if (MainSystemCore.Instance.getNGUIObject != null) {
			UIRoot uiRoot = MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>();
			if (uiRoot != null) {
				var    aspect = SafeScreen.aspect;
				wscreen = uiRoot.manualHeight * aspect;
				screenHeight = uiRoot.manualHeight;
			}
			
			
		}
		Vector2 windimen = OtherObjectActionCore.getDimensions(textWindowObj) / 2;
		wwin = windimen.x;
		hwin = windimen.y;
		
		
		if (wscreen == 0 || wwin == 0 || hwin == 0) return;
		
		if (logWindowAnchor != MessageWindowAnchor.None) {
			if (logWindowAnchor == MessageWindowAnchor.Center) {
				if (anchor == WindowAnchor.Left) {
					Vector3 p = textWindowObj.transform.localPosition;
					p.x = (-logWindowAnchorSpace) + (wwin);
					textWindowObj.transform.localPosition = p;
				} else {
					Vector3 p = textWindowObj.transform.localPosition;
					p.x = (logWindowAnchorSpace) - (wwin);
					textWindowObj.transform.localPosition = p;
				}
			} else {
				if (anchor == WindowAnchor.Left) {
					Vector3 p = textWindowObj.transform.localPosition;
					p.x = (-(wscreen / 2 - wwin)) + logWindowAnchorSpace;
					textWindowObj.transform.localPosition = p;
				} else {
					Vector3 p = textWindowObj.transform.localPosition;
					p.x = (wscreen / 2 - wwin)  - logWindowAnchorSpace;
					textWindowObj.transform.localPosition = p;
				}
			}
		}
	}
	
	/// <summary>
	/// Frame of the last IsTextBoxPressed call that passed the five-frame gate.
	/// </summary>
	int				frameCount;
	
	/// <summary>
	/// Set when onceDisplay moved the offset; it stops logOffset being added in state 1, and state
	/// 2 clears it while a line runs.
	/// </summary>
	bool			fSkip;
	
	/// <summary>
	/// Distance of the current scroll animation. Time, PosY and PosYTbl hold its elapsed seconds
	/// and starting positions; the table holds one start y per log window for state 14.
	/// </summary>
	float			scrollWindow;
	
	float			scrollWindowTime;
	
	float			scrollWindowPosY;
	
	float[]			scrollWindowPosYTbl;
	
	/// <summary>
	/// Set during a log drag when the content overshoots; after release, Update animates
	/// scrollWindow back over 0.08 s.
	/// </summary>
	bool			fMessageWindowReturn;
	
	// Log auto-fade.
	float			autoFadeTime;
	
	/// <summary>
	/// Original colours of the newest log window's OtherObjectAction objects, in the order
	/// prepColorFade visits them.
	/// </summary>
	List<Color> colorTbl;
	
	/// <summary>
	/// Newest log window, dimmed toward autoFadeCoefficient. fadeDelObj is the window before it,
	/// faded to clear from delObjColor and then removed from the log and destroyed in state 1.
	/// </summary>
	GameObject	fadeObj;
	GameObject	fadeDelObj;
	Color		delObjColor;
	
	void startColorFade(List<GameObject> objList)
  {
    // Exit if there are no objects to fade.
    if (objList == null || objList.Count == 0) return;

    // Only fade in effect if in log mode.
    if (fLogWindowScroll || !fLogWindowAutoFade) return;

    // Save color data and fade object.
    fadeObj = objList[objList.Count - 1];
		
		// Save the previous log object.
		if (objList.Count - 2 >= 0) {
			fadeDelObj = objList[objList.Count - 2];
			// Save color for fade object.
			if (fadeDelObj != null) {
				var oac = fadeDelObj.GetComponent<OtherObjectAction>();
				if (oac != null) {
					delObjColor = oac.getColor();
				}
			}
		}

    // Make a list of colors to apply to the fade object.
    colorTbl = new List<Color>();
    prepColorFade(objList[objList.Count - 1], colorTbl);

    // Set timer.
    autoFadeTime = 0;
  }
	
	/// <summary>
	/// Pre-order depth-first walk; setColorFade must visit objects in the same order so that
	/// colours pair up by index.
	/// </summary>
	private void prepColorFade(GameObject obj, List<Color> list)
  {
    if (obj == null) return;

    // Recursion to find OtherObjectAction in children and add to list.
    var objAction = obj.GetComponent<OtherObjectAction>();
    if (objAction != null)
    {
      Color color = objAction.getColor();
      list.Add(color);
    }

    for (int i = 0; i < obj.transform.childCount; ++i)
    {
      prepColorFade(obj.transform.GetChild(i).gameObject, list);
    }
  }
	
	/// <summary>
	/// Execute the fade effect.
	/// </summary>
	private void executeColorFade()
  {
    if (fadeObj == null) return;

    autoFadeTime += Time.deltaTime;

    // Falls in a straight line from 1 to autoFadeCoefficient. With 0.5 and t = 0.09 s, that is 1 -
    // 0.5*0.5 = 0.75; after SCROLL_TIME it stays at the coefficient.
    float magnitude = 1 - (autoFadeTime / SCROLL_TIME) * (1 - autoFadeCoefficient);
    if (autoFadeTime > SCROLL_TIME)
      magnitude = autoFadeCoefficient;
		
		if (fadeDelObj != null) {
			var oac = fadeDelObj.GetComponent<OtherObjectAction>();
			// Set color for fade object.
			if (oac != null) {
				Color color = delObjColor;
				// Alpha multiplier from 1 down to 0 over SCROLL_TIME, applied to the previous
				// window's saved alpha.
				float dmag = 1 - (autoFadeTime / SCROLL_TIME);
				if (autoFadeTime > SCROLL_TIME) dmag = 0;
				color.a *= dmag;
				oac.setColor(color);
			}
		}

    setColorFade(fadeObj, colorTbl, magnitude);
    
    // Clearing fadeObj makes later calls return at once; fadeDelObj stays set for state 1 to
    // destroy.
    if (autoFadeTime > SCROLL_TIME) {
      fadeObj = null;
      colorTbl = null;
    }
  }
	
	/// <summary>
	/// Colours obj and its children in the order prepColorFade stored them, and returns the index
	/// after the last one used.
	/// </summary>
	private int setColorFade(GameObject obj, List<Color> list, float magni, int count = 0)
  {
    if (obj == null || list == null || count >= list.Count) return count;

    var objAction = obj.GetComponent<OtherObjectAction>();
    if (objAction != null) {
      // Maintain previous alpha value.
      Color color = list[count] * magni;
      color.a = list[count].a;
      objAction.setColor(color);
      count++;
    }

    for (int i = 0; i < obj.transform.childCount; ++i)
    {
      // The running index is passed down and back up so that each object gets the colour recorded
      // for it.
      count = setColorFade(obj.transform.GetChild(i).gameObject, list, magni, count);
    }
    return count;
  }

	bool _isTextBoxPressed;

	/// <summary>
	/// Runs cleanup and destroys this object; the guard skips both once cleanup has run.
	/// </summary>
	public void SkipAndExit()
	{
		if (fDestroyExe || gameObject == null) return;
    
		destroy();
		Destroy(gameObject);
	}

	/// <summary>
	/// Returns false within 5 frames of the last passing call. A press is held until a passing call
	/// consumes it. With frameCount 100, a call at frame 103 returns false and keeps the press; a
	/// call at 105 resets frameCount and consumes it. A second call in the same frame always fails.
	/// </summary>
	public bool IsTextBoxPressed() {
		if (Time.frameCount - frameCount < 5) return false;
		frameCount = Time.frameCount;
		if (!_isTextBoxPressed) return false;
		_isTextBoxPressed = false;
		return true;
	}

	/// <summary>
	/// Shows the current line at once, skips pending message commands, cancels the fade, then fills
	/// the remaining lines the same way until a line reports a stop status. With touchCheck it
	/// proceeds only on a consumed press while skipping is allowed.
	/// </summary>
	private void onceDisplay(bool touchCheck = false)
	{
		if (touchCheck) {
			if (!IsTextBoxPressed() || fMessageSkipProhibition) return;
		}
		textBox[messageLineCount].demandNoWait();
		OtherObjectActionCore.skipMessageCommand();
		MainSystemCore.Instance.cancelFade();

		// In CR_LF mode a page-wait line stays put until state 2 handles the feed.
		if (formFeed == 0 && textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.PfWait) return;

		// -1 means the line reports no offset.
		if (textBox[messageLineCount].getTextBoxOffset() != -1) {
			offset += textBox[messageLineCount].getTextBoxOffset();
			fSkip = true;
		}

		if (textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.SkipBlockEnd) {
			textBox[messageLineCount].setTextBoxStatus(TextBoxSatus.Run);
			return;
		} else if (textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.WaitCommand ||
				  textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.End) {
			return;
		}
		
		messageLineCount++;
		
		// In log state 12 only one line is shown, so the page is marked full at once.
		if (process == 12 && messageLineCount >= 1) {
			messageLineCount = lineCount;
			return;
		}

		if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
			// i only limits the count; each pass fills textBox[messageLineCount] and advances it.
			// A true result from setTextBoxMessage stops the fill unless the display type is Once.
			for (int i = messageLineCount; i < lineCount; i++) {
				if (textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), offset, true)
				    && textDisp != TextDisplayType.Once) {
					if (textBox[messageLineCount].getTextBoxOffset() != -1) {
						offset += textBox[messageLineCount].getTextBoxOffset();
					}
					break;
				}
				if (formFeed == 0 && textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.PfWait) {
					return;
				}
				if (textBox[messageLineCount].getTextBoxOffset() != -1) {
					offset += textBox[messageLineCount].getTextBoxOffset();
				}
				if (process == 12 && textBox[messageLineCount].getTextBoxStatus() ==TextBoxSatus.Run) {
					messageLineCount = lineCount;
					return;
				}
				if (textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.SkipBlockEnd) {
					textBox[messageLineCount].setTextBoxStatus(TextBoxSatus.Run);
					return;
				} else if (textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.WaitCommand) {
					return;
				} else if (textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.End) {
					return;
				}
				messageLineCount++;
			}
		} else if (dataLinkText != null && dataLinkTextCount < dataLinkText.Length && dataLinkText[dataLinkTextCount] != null) {
			for (int i = messageLineCount; i < lineCount; i++) {
				if (textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], offset, true)
				    && textDisp != TextDisplayType.Once) {
					if (textBox[messageLineCount].getTextBoxOffset() != -1) {
						offset += textBox[messageLineCount].getTextBoxOffset();
					}
					break;
				}
				if (formFeed == 0 && textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.PfWait) {
					return;
				}
				if (textBox[messageLineCount].getTextBoxOffset() != -1) {
					offset += textBox[messageLineCount].getTextBoxOffset();
				}
				if (process == 12 && textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.Run) {
					messageLineCount = lineCount;
					return;
				}
				if (textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.SkipBlockEnd) {
					textBox[messageLineCount].setTextBoxStatus(TextBoxSatus.Run);
					return;
				} else if (textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.WaitCommand) {
					return;
				} else if (textBox[messageLineCount].getTextBoxStatus() == TextBoxSatus.End) {
					return;
				}
				messageLineCount++;
			}
		}
	}
	
	/// <summary>
	/// False here, so line positions are handled in world space; a subclass that returns true makes
	/// the code use localPosition instead.
	/// </summary>
	public virtual bool isNGUI {
		get { return false; }
	}
	
	/// <summary>
	/// Prefixes the name of obj and of every descendant.
	/// </summary>
	void addObjectName(GameObject   obj, string   front)
	{
		if (obj == null) return;
		
		if (front != null) obj.name = front + obj.name;
		for (int i=0; i < obj.transform.childCount; i++) {
			addObjectName(obj.transform.GetChild(i).gameObject, front);
		}
	}
	
	/// <summary>
	/// True while a CR_LF page is full and waiting for a feed. fFeedWait records that state 3 was
	/// left by a press, or that forcedDestroy ran, so state 7 does not need another press.
	/// </summary>
	bool	fPFWait;
	bool	fFeedWait;

	/// <summary>
	/// Drag scrolling of the log is on; it also stops relatingObjectProcess from running.
	/// </summary>
	bool	fLogMode;
	float	autoModeWaitTime;
	
	/// <summary>
	/// Past windows, oldest first; log[0] bounds the drag limits in Update.
	/// </summary>
	List<GameObject>	log = new List<GameObject>();
	
	/// <summary>
	/// messageObject length when display began; state 6 compares against it to find messages added
	/// since.
	/// </summary>
	int	messageLengthBak = -1;
	
	/// <summary>
	/// Each frame, in order: skip while loading; tick auto-play; apply a pending demand; handle log
	/// dragging or object following; advance the colour fade; run one state step; pin NGUI z.
	/// </summary>
	void Update()
	{
		// If loading just exit the function.
		if (SyResources.IsLoading) return;

		float   modeWaitTime = MainSystemCore.Instance.AutoPlaySpeedSec;
		bool	fAutoMode = false;

		// Fires at most once per AutoPlaySpeedSec; with 2 s, it is true only on the first frame at
		// least 2 s after the last fire or reset.
		if (!fMessageSkipProhibition && Time.time - autoModeWaitTime >= modeWaitTime) {
			autoModeWaitTime = Time.time;
			fAutoMode = true;
		}
		
		// A pending demand waits while message commands remain and replaces everything in one
		// frame.
		if (demandMessage != null) {
			if (OtherObjectActionCore.getMessageCommandCount > 0) return;
			initializeMessage();
			for (int i=0;  i < demandMessage.Length; i++) {
				addMessage(demandMessage[i]);
			}
			run();
			demandMessage = null;
			return;
		} else if (messageObject != null) {
			if (fLogMode) {
				float	magY = 0;
				float	magYrev = 0;
				// Without fixed spacing, the drag limits add half the height of the oldest log
				// window (magY) and of the current window (magYrev).
				if (fPublicLogSpace == false) {
					Vector2 objlen = OtherObjectActionCore.getDimensions(log[0]) / 2;
					magY = objlen.y;
					objlen = OtherObjectActionCore.getDimensions(textWindowObj) / 2;
					magYrev = objlen.y;
				}
				// -1 is treated as no drag. During a drag, each frame recomputes a springback
				// target if the content has overshot; it is applied after release.
				int touch = -1;
				OtherObjectAction   baseCom = gameObject.GetComponent<OtherObjectAction>();
				if (baseCom != null) touch = baseCom.isTouchDrag;
				if (touch != -1) {
					fMessageWindowReturn = false;
					// Not computed while a scroll animation is running.
					if (process != 13 && process != 14) {
						if (fLogScrollReverse) {
							if (fPublicLogSpace) {
								// Reverse: the newest window is at the top. With height 720 and
								// logSpace 40, a top edge at 320 is below 330, so scrollWindow =
								// 360-10-320 = 30 and it returns to 10 below the top.
								if (textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y + logSpace / 2 < screenHeight / 2 - 30) {
									scrollWindow = screenHeight / 2 - 10 - (textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y + logSpace / 2);
									scrollWindowTime = 0;
									scrollWindowPosY = gameObject.transform.localPosition.y;
									fMessageWindowReturn = true;
								} else if (log[0].transform.localPosition.y + gameObject.transform.localPosition.y - logSpace / 2 > - screenHeight / 2 + 10) {
									scrollWindow = screenHeight / 2 - 5 - (textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y + logSpace / 2);
									scrollWindowTime = 0;
									scrollWindowPosY = gameObject.transform.localPosition.y;
									fMessageWindowReturn = true;
								}
							} else {
								if (textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y + (logSpace + magY) < screenHeight / 2 - 30) {
									scrollWindow = screenHeight / 2 - 10 - (textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y + (logSpace + magY));
									scrollWindowTime = 0;
									scrollWindowPosY = gameObject.transform.localPosition.y;
									fMessageWindowReturn = true;
								} else if (log[0].transform.localPosition.y + gameObject.transform.localPosition.y - (logSpace + magYrev) > - screenHeight / 2 + 10) {
									scrollWindow = screenHeight / 2 - 5 - (textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y + (logSpace + magY));
									scrollWindowTime = 0;
									scrollWindowPosY = gameObject.transform.localPosition.y;
									fMessageWindowReturn = true;
								}
							}
						} else {
							// Normal order, newest window at the bottom. With height 720, logSpace
							// 40 and the newest window at -200, its bottom is -220 and
							// scrollWindow = -(-220+350) = -130, which moves it down to 10 above
							// the bottom.
							if (fPublicLogSpace) {
								if (log[0].transform.localPosition.y + gameObject.transform.localPosition.y + logSpace / 2 < screenHeight / 2 - 30) {
									scrollWindow = -(textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y - (logSpace / 2) - (- screenHeight / 2 + 10));
									scrollWindowTime = 0;
									scrollWindowPosY = gameObject.transform.localPosition.y;
									fMessageWindowReturn = true;
								} else if (textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y - logSpace / 2 > - screenHeight / 2 + 10) {
									scrollWindow = -(textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y - (logSpace / 2) - (- screenHeight / 2 + 5));
									scrollWindowTime = 0;
									scrollWindowPosY = gameObject.transform.localPosition.y;
									fMessageWindowReturn = true;
								}
							} else {
								if (log[0].transform.localPosition.y + gameObject.transform.localPosition.y + (logSpace + magY) < screenHeight / 2 - 30) {
									scrollWindow = -(textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y - (logSpace + magYrev) - (- screenHeight / 2 + 10));
									scrollWindowTime = 0;
									scrollWindowPosY = gameObject.transform.localPosition.y;
									fMessageWindowReturn = true;
								} else if (textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y - (logSpace + magYrev) > - screenHeight / 2 + 10) {
									scrollWindow = -(textWindowObj.transform.localPosition.y + gameObject.transform.localPosition.y - (logSpace + magYrev) - (- screenHeight / 2 + 5));
									scrollWindowTime = 0;
									scrollWindowPosY = gameObject.transform.localPosition.y;
									fMessageWindowReturn = true;
								}
							}
						}
					}
				} else if (fMessageWindowReturn) {
					// Linear springback; with scrollWindow 30, the content has moved 15 after 0.04
					// s and all 30 at 0.08 s.
					float	winLimit = 0.08f;
					scrollWindowTime += Time.deltaTime;
					Vector3 vec = gameObject.transform.localPosition;
					vec.y = scrollWindowPosY + scrollWindow * (scrollWindowTime / winLimit);
					if (scrollWindowTime >= winLimit) {
						vec.y = scrollWindowPosY + scrollWindow;
						scrollWindow = 0;
						fMessageWindowReturn = false;
					}
					gameObject.transform.localPosition = vec;
				}
			} else {
				relatingObjectProcess();
			}
			
			executeColorFade();
			switch (process) {
			case 12:
				// Advances the log on a press, auto text, a cancel request or an auto-play tick,
				// and restarts the auto-play interval.
				if (IsTextBoxPressed() || textAuto || fLogWaitCancel || fAutoMode) {
					autoModeWaitTime = Time.time;
					if (lineWidthTemp > 0) lineWidth = lineWidthTemp;
					if (lineCountTemp > 0) lineCount = lineCountTemp;
					if (logSpaceTemp >= 0) logSpace = logSpaceTemp;

					// End of log (no more text to read).
					if (textBox[0].IsTextBoxEnd()) {
						Destroy(gameObject);
						return;
					}
					
					GameObject	currObj = null;
					// Keeps the old window as a log entry: five depth levels lower, renamed
					// "log{n}_...", added to log, with its colliders disabled and "PageSend"
					// children hidden.
					if (fLogDispose == false) {
						currObj = textWindowObj;
						setDepth(textWindowObj, depth - 5);
						addObjectName(textWindowObj, "log" + log.Count + "_");
						log.Add(textWindowObj);
						
						// Disable input on the logged window and hide its "PageSend" children.
						BoxCollider	bc = textWindowObj.GetComponent<BoxCollider>();
            if (bc != null) bc.enabled = false;
            
						for (int i=0; i < textWindowObj.transform.childCount; i++) {
							var	tob = textWindowObj.transform.GetChild(i).gameObject;
							if (tob == null) continue;
							if (tob.name.Contains("PageSend")) {
								tob.SetActive(false);
							}
              SyAudio.PlaySE("sys_balloon");
							BoxCollider	bc2 = tob.GetComponent<BoxCollider>();
							if (bc2 != null) bc2.enabled = false;
            }
					} else {
						// When disposing, the old window is destroyed instead of being logged.
						Destroy(textWindowObj);
					}
					
					Vector3	bwvec = new Vector3();

          if (string.IsNullOrEmpty(textBoxWindowName)) {
            textBoxWindowName = "NormalWindow";
          }
          var textWindow = Array.Find(
              textBoxWindowObjects,
              a => a.name == textBoxWindowName);
          if (textWindow == null) {
            DebugWrap.LogError("Scenario Error => " + textBoxWindowName + " is not found");
            return;
          }
				
          if (textWindow != null) {
						textWindowObj = (GameObject)Instantiate(textWindow);
						var eventTrigger = NGUITools.AddMissingComponent<UIEventTrigger>(textWindowObj);
						EventDelegate.Set(eventTrigger.onPress, () => _isTextBoxPressed = true);
						textBox = new OtherObjectActionCore[lineCount];
						basePos = new Vector3[lineCount];
						for (int i = 0; i < lineCount; i++) {
							Transform   tc = textWindowObj.transform.Find("Line" + i);
							if (tc != null) {
								textBox[i] = tc.GetComponent<OtherObjectActionCore>();
								basePos[i] = isNGUI ? tc.localPosition : tc.position;
							}
						}
						
						if (textWindowObj.GetComponent<OtherObjectAction>() != null) {
							fNGUIObject = textWindowObj.GetComponent<OtherObjectAction>().isNGUIComponent;
						}

						setWindowPopUp(true);
						textWindowObj.name = "MessageWindow";
						addObjectName(textWindowObj, name + "/");
						GameObjectMGR.Instance.setParentObject(textWindowObj, gameObject);
						textWindowObj.gameObject.SetActive(false);
						setWindowObjectStartPosition();
						setDepth(depth,true);
						// Decides where the new window goes relative to the window just logged.
						if (currObj != null) {
							if (fLogScrollReverse) {
								textWindowObj.SetActive(false);
								scrollWindowTime = 0;
								// Start positions of every log window, so state 14 can slide each
								// one from its snapshot.
								scrollWindowPosYTbl = new float[log.Count];
								for (int i=0; i < scrollWindowPosYTbl.Length; i++) {
									scrollWindowPosYTbl[i] = log[i].transform.localPosition.y;
								}
								if (fPublicLogSpace) {
									// Negative, so every log window slides down by logSpace.
									scrollWindow = -logSpace;
								} else {
									// Subtracts startPositionAdd, half of each window's height and
									// logSpace from the current value; halves of 60 and 50 with
									// logSpace 40 take 150 off. The new window stays inactive
									// until state 0 activates it.
									scrollWindow -= startPositionAdd;
									Vector2 wincom = OtherObjectActionCore.getDimensions(textWindowObj) / 2;
									scrollWindow -= wincom.y;
									wincom = OtherObjectActionCore.getDimensions(currObj) / 2;
									scrollWindow -= wincom.y;
									scrollWindow -= logSpace;
								}
								process = 14;
							} else {
								// The new window goes below the logged one: halves of 60 and 50
								// plus logSpace 40 lower it by 150. The (int) casts drop
								// fractions, so 60.7 counts as 60.
								float	magY = 0;
								bwvec = currObj.transform.localPosition;
								if (fPublicLogSpace) {
									bwvec.y -= logSpace;
									magY = logSpace/2;
								} else {
									int   addpos = 0;
									Vector2 objlen = OtherObjectActionCore.getDimensions(currObj) / 2;
									addpos += (int)objlen.y;
									objlen = OtherObjectActionCore.getDimensions(textWindowObj) / 2;
									magY = objlen.y;
									addpos += (int)magY;
									bwvec.y -= addpos + logSpace;
								}
								textWindowObj.transform.localPosition = bwvec;
								process = 0;
								if (MainSystemCore.Instance.getNGUIObject != null) {
									UIRoot uiRoot = MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>();
									if (uiRoot != null) {
										int nguiScreenHeight = uiRoot.manualHeight;
										// Distance the window's bottom lies below the threshold
										// -h/2 + logOriginAdd*h. With h 720 and logOriginAdd 0.1
										// the threshold is -288; a bottom at -300 gives 12, so
										// state 13 scrolls up.
										float	scrollMag = - nguiScreenHeight / 2 + logOriginAdd * nguiScreenHeight - (textWindowObj.transform.localPosition.y - magY + gameObject.transform.localPosition.y);
										if (scrollMag > 0) {
											if (fPublicLogSpace) {
												scrollWindow = scrollMag + logSpace/5;
												scrollWindowPosY = gameObject.transform.localPosition.y;
												scrollWindowTime = 0;
												process = 13;
											} else {
												scrollWindow = scrollMag + logSpace;
												scrollWindowPosY = gameObject.transform.localPosition.y;
												scrollWindowTime = 0;
												process = 13;
											}
										}
									}
								}
							}
						} else {
							process = 0;
						}
						// Clears the one-shot flags, lets state 1 continue the message, and starts
						// dimming the window just logged.
						fLogDispose = false;
						fLogWaitCancel = false;
						fPreservationLog = true;
						startColorFade(log);
					}
				}
					break;
				// Moves this object by scrollWindow linearly over SCROLL_TIME, halfway at 0.09 s.
				// At the end it may add a huge BoxCollider that catches drags anywhere and turn on
				// log mode, which happens once.
				case 13:
					scrollWindowTime += Time.deltaTime;
					Vector3 vec = gameObject.transform.localPosition;
					vec.y = scrollWindowPosY + scrollWindow * (scrollWindowTime / SCROLL_TIME);
					if (scrollWindowTime >= SCROLL_TIME) {
						vec.y = scrollWindowPosY + scrollWindow;
						scrollWindow = 0;
						if (fLogWindowScroll && !fLogMode) {
							BoxCollider	bc = gameObject.AddComponent<BoxCollider>();
							if (bc != null) bc.size = new Vector3(100000f, 100000f, 0.01f);
							fLogMode = true;
						}
						process = 0;
					}
					gameObject.transform.localPosition = vec;
					break;
				// Slides each log window from its snapshot. Log mode is enabled only once the
				// oldest window's bottom (y - logSpace/2) has gone below -screenHeight/2.
				case 14:
					scrollWindowTime += Time.deltaTime;
					for (int i=0; i < scrollWindowPosYTbl.Length; i++) {
						Vector3 lvec = log[i].transform.localPosition;
						lvec.y = scrollWindowPosYTbl[i] + scrollWindow * (scrollWindowTime / SCROLL_TIME);
						if (scrollWindowTime >= SCROLL_TIME) {
							lvec.y = scrollWindowPosYTbl[i] + scrollWindow;
						}
						log[i].transform.localPosition = lvec;
					}
					if (scrollWindowTime >= SCROLL_TIME) {
						scrollWindow = 0;
						if (fLogWindowScroll && !fLogMode) {
							if (log[0].transform.localPosition.y - logSpace/2 < -screenHeight/2) {
								BoxCollider	bc = gameObject.AddComponent<BoxCollider>();
								if (bc != null) bc.size = new Vector3(100000f, 100000f, 0.01f);
								fLogMode = true;
							}
						}
						process = 0;
					}
					break;
					
				// Waits until run() has created messages, then shows the window, processes each
				// TextView child, records the message count and resets the page wait and auto
				// text.
				case 0:
					if (fRunning == false)  break;
					if (textWindowObj == null)  break;
					textWindowObj.gameObject.SetActive(true);
					App.View.Common.TextView[] textViews = textWindowObj.GetComponentsInChildren<App.View.Common.TextView>();
					foreach (var tv in textViews) {
						tv.ProcessText();
					}
					messageLengthBak = messageObject.Length;
					fPFWait = false;
					initializeFlagment();
					process = 1;
					break;
					
					// main message reset
				case 1:
					messageLineCount = 0;
					col = new Color[lineCount];
					for (int i=0;  i < lineCount; i++) {
						if (textBox[i] != null) {
							col[i] = textBox[i].getColor();
							if (formFeed == FormFeedType.AlphaClear) {
								textBox[i].setColor(col[i].r, col[i].g, col[i].b, 0);
							}
						}
					}
					if (!fPreservationLog) {
						if (textBox[messageLineCount] != null && message != null && message[messageObjectCount] != null) {
							textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), 0, false);
							offset = 0;
							process = 2;
							if (textDisp == TextDisplayType.Once) {
								onceDisplay();
							}
							if (formFeed == FormFeedType.AlphaClear) {
								process = 11;
							}
						} else if (dataLinkTextCount < 0) {
							process = 5;
						} else if (textBox[messageLineCount] != null && dataLinkText != null && dataLinkText[dataLinkTextCount] != null) {
							textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], 0, false);
							offset = 0;
							process = 2;
							if (textDisp == TextDisplayType.Once) {
								onceDisplay();
							}
							if (formFeed == FormFeedType.AlphaClear) {
								process = 11;
							}
						} else {
							process = 5;
						}
					} else {
						if (fSkip == false) offset += logOffset;
						logOffset = 0;
						if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
							textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), offset, false);
						} else if (dataLinkText != null && dataLinkTextCount < dataLinkText.Length && dataLinkText[dataLinkTextCount] != null) {
							textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], offset, false);
						}
						process = 2;
						if (textDisp == TextDisplayType.Once) {
							onceDisplay();
						}
					}
					fPreservationLog = false;
					
					// The previous window has now faded, so it is removed from the log and
					// destroyed.
					if (fadeDelObj != null) {
						log.Remove(fadeDelObj);
						Destroy(fadeDelObj);
						fadeDelObj = null;
					}
					break;
					
					// message append
				case 2:
					if (!fPFWait && messageLineCount < lineCount) {
						switch (textBox[messageLineCount].getTextBoxStatus()) {
						case TextBoxSatus.SkipBlockEnd:
							textBox[messageLineCount].setTextBoxStatus(TextBoxSatus.Run);
							break;
						
						case TextBoxSatus.WaitCommand:
							break;
							
						// A running line can be completed by a press; with Once it is completed
						// without one.
						case TextBoxSatus.Run:
							fSkip = false;
							if (textDisp == TextDisplayType.Once) {
								onceDisplay();
							} else {
								onceDisplay(true);
								break;
							}
							break;
							
						// The line has finished, so its offset is added and the next line starts
						// there if one remains. Otherwise the page-full branch handles it on the
						// next frame.
						case TextBoxSatus.LfWait:
							if (textBox[messageLineCount].getTextBoxOffset() != -1) {
								offset += textBox[messageLineCount].getTextBoxOffset();
							}
							messageLineCount++;
							if (messageLineCount < lineCount) {
								if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
									textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), offset, false);
								} else if (dataLinkText != null && dataLinkTextCount < dataLinkText.Length&& dataLinkText[dataLinkTextCount] != null) {
									textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], offset, false);
								}
							}
							break;
							
						// Scroll and AlphaClear put the line back to Run; CR_LF records the offset
						// and waits for a feed.
						case TextBoxSatus.PfWait:
							if (formFeed != 0) {
								textBox[messageLineCount].setTextBoxStatus(TextBoxSatus.Run);
							} else {
								if (textBox[messageLineCount].getTextBoxOffset() != -1) {
									offset += textBox[messageLineCount].getTextBoxOffset();
								}
								fPFWait = true;
							}
							break;
							
						case TextBoxSatus.End:
							process = 3;
							break;
						}
					} else if (!fPFWait && textBox[messageLineCount - 1].getTextBoxStatus() == TextBoxSatus.End) {
						process = 3;
					} else {
						// The timer grows only on frames where textAuto or the auto-play tick is
						// set.
						if (textAuto || fAutoMode) {
							textAutoFormFeedATime += Time.deltaTime;
							if (textAutoFormFeedATime >= textAutoFormFeedTime) {
								fPFWait = false;
								if (formFeed == FormFeedType.AlphaClear) {
									process = 10;
								} else if (formFeed == FormFeedType.Scroll && lineCount > 1) {
									textBox[0].setTextBoxMessage(string.Empty, 0, false);
									textBox[0].setMessageStop(false);
									process = 9;
								} else {
									messageLineCount = 0;
									for (int i=0; i < lineCount; i++) {
										textBox[i].setTextBoxMessage(string.Empty, 0 , false);
										textBox[i].setMessageStop(false);
									}
									if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
										textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), offset, false);
									} else if (dataLinkText != null && dataLinkTextCount < dataLinkText.Length && dataLinkText[dataLinkTextCount] != null) {
										textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], offset, false);
									}
									if (textDisp == TextDisplayType.Once) {
										onceDisplay();
									}
								}
								textAutoFormFeedATime = 0;
							}
						} else if (IsTextBoxPressed() && fMessageSkipProhibition == false && fLineFeed) {
							fPFWait = false;
							if (formFeed == FormFeedType.AlphaClear) {
								process = 10;
							} else if (formFeed == FormFeedType.Scroll && lineCount > 1) {
								textBox[0].setTextBoxMessage(string.Empty, 0, false);
								textBox[0].setMessageStop(false);
								process = 9;
							} else {
								messageLineCount = 0;
								for (int i=0; i < lineCount; i++) {
									textBox[i].setTextBoxMessage(string.Empty, 0 , false);
									textBox[i].setMessageStop(false);
								}
								if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
									textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), offset, false);
								} else if (dataLinkText != null && dataLinkTextCount < dataLinkText.Length && dataLinkText[dataLinkTextCount] != null) {
									textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], offset, false);
								}
								if (textDisp == TextDisplayType.Once) {
									onceDisplay();
								}
							}
						}
					}
					break;
					
					// message post process
				case 3:
					fFeedWait = false;
					if (textAuto) {
						textAutoFormFeedATime += Time.deltaTime;
						if (textAutoFormFeedATime >= textAutoFormFeedTime) {
							textAutoFormFeedATime = 0;
							process = 4;
						}
					} else if (fAutoMode) {
						process = 4;
					} else if (IsTextBoxPressed() && fMessageSkipProhibition == false) {
						process = 4;
						fFeedWait = true;
						break;
					}
					break;
					
					// message alpha clear process
				case 4:
					if (formFeed == FormFeedType.AlphaClear) {
						bool	fFinish = false;
						for (int i=0; i < lineCount; i++) {
							Color	wcol = textBox[i].getColor();
							wcol.a -= Time.deltaTime  * alphaClearTime;
							if (wcol.a < 0) wcol.a = 0;
							textBox[i].setColor(wcol.r, wcol.g, wcol.b, wcol.a);
							if (wcol.a == 0) {
								fFinish = true;
							}
						}
						if (fFinish == false) {
							break;
						}
					}
					process = 5;
					break;
					
					// next message
				case 5:
					if (message != null && message[messageObjectCount] != null) {
						Destroy(message[messageObjectCount].gameObject);
						message[messageObjectCount] = null;
					}
					
					messageObjectCount++;
					if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
						messageLineCount = 0;
						for (int i=0; i < lineCount; i++) {
							textBox[i].setTextBoxMessage(string.Empty, 0, false);
							textBox[i].setMessageStop(false);
						}
						textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), 0, false);
						offset = 0;
						process = 2;
						if (textDisp == TextDisplayType.Once) {
							onceDisplay();
						}
						if (formFeed == FormFeedType.AlphaClear) {
							process = 11;
						}
					} else if (message != null && messageObjectCount < message.Count) {
						break;
					} else {
						dataLinkTextCount++;
						if (dataLinkText != null && dataLinkTextCount < dataLinkText.Length && dataLinkText[dataLinkTextCount] != null) {
							messageLineCount = 0;
							for (int i=0; i < lineCount; i++) {
								textBox[i].setTextBoxMessage(string.Empty, 0, false);
								textBox[i].setMessageStop(false);
							}
							textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], 0, false);
							offset = 0;
							process = 2;
							if (textDisp == TextDisplayType.Once) {
								onceDisplay();
							}
							if (formFeed == FormFeedType.AlphaClear) {
								process = 11;
							}
						} else if (dataLinkText == null || dataLinkTextCount >= dataLinkText.Length) {
							process = 6;
						}
					}
					MainSystemCore.debugPrint("message end");
					break;
					
					// message end
				case 6:
					if (messageLengthBak != messageObject.Length) {
						messageLengthBak = messageObject.Length;
						if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
							messageLineCount = 0;
							for (int i=0; i < lineCount; i++) {
								textBox[i].setTextBoxMessage(string.Empty, 0, false);
								textBox[i].setMessageStop(false);
							}
							textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), 0, false);
							offset = 0;
							process = 2;
							if (textDisp == TextDisplayType.Once) {
								onceDisplay();
							}
							if (formFeed == FormFeedType.AlphaClear) {
								process = 11;
							}
							MainSystemCore.debugPrint("message add");
							break;
						}
					}
					if (fDestroy == false) {
						if (textWindowObj != null) {
							if (log != null) {
								for (int i=0; i < log.Count; i++) {
									Destroy(log[i]);
								}
								log.Clear();
							}

							textWindowObj.gameObject.SetActive(false);
							destroy();
							Destroy(gameObject);
						}
					} else {
						process = 7;
						break;
					}
					break;
					
					// forced message end
				case 7:
					if (fFeedWait || IsTextBoxPressed()) {
						destroy();
						messageLineCount = 0;
						for (int i=0; i < lineCount; i++) {
							textBox[i].setTextBoxMessage(string.Empty, 0, false);
							textBox[i].setMessageStop(false);
						}
						if (textWindowObj == null || textWindowObj.GetComponent<OtherObjectActionCore>() == null) {
							Destroy(gameObject);
						} else {
							textWindowObj.GetComponent<OtherObjectActionCore>().end();
							process = 8;
						}
					}
					break;
					
					// forced message waiting for the finish of its window dismissal
				case 8:
					if (GameObjectMGR.Instance.hasGameObject(textWindowObj, GameObjectKind.UI) != -1) break;
					Destroy(gameObject);
					break;
					
				case 9:
					if (formFeed != FormFeedType.Scroll) break;
					bool	fScrollFinish = false;
					
					for (int i=1; i < lineCount; i++) {
						if (textBox[i] == null) continue;
						if (isNGUI) {
							Vector3	v = textBox[i].transform.localPosition;
							v.y += spaceY * Time.deltaTime * 6;
							// Stops exactly spaceY above the stored base, and any line arriving
							// there ends the scroll.
							if (Mathf.Abs(basePos[i].y - v.y) >= spaceY) {
								v.y = basePos[i].y + spaceY;
								fScrollFinish = true;
							}
							textBox[i].transform.localPosition = v;
						} else {
							Vector3	v = textBox[i].transform.position;
							v.y += spaceY * Time.deltaTime * 6;
							if (Mathf.Abs(basePos[i].y - v.y) >= spaceY) {
								v.y = basePos[i].y + spaceY;
								fScrollFinish = true;
							}
							textBox[i].transform.position = v;
						}
					}
					// Rotates the old top line to the bottom and resets it to the bottom base.
					// With 3 lines, [A,B,C] becomes [B,C,A]; messageLineCount drops from 3 to 2,
					// and A receives the continuing text at offset.
					if (fScrollFinish) {
						OtherObjectActionCore tmp = textBox[0];
						for (int i=0; i < lineCount - 1; i++) {
							textBox[i] = textBox[i + 1];
						}
						textBox[lineCount - 1] = tmp;
						if (isNGUI) {
							textBox[lineCount - 1].transform.localPosition = basePos[lineCount - 1];
							if (textBox[lineCount - 1].gameObject.GetComponent<OtherObjectAction>() != null && textBox[lineCount - 1].gameObject.GetComponent<OtherObjectAction>().getNGUITextlabel != null) {
								// Labels with Automatic alignment are moved left by half their
								// drawn width.
								if (textBox[lineCount - 1].gameObject.GetComponent<OtherObjectAction>().getNGUITextlabel.alignment == NGUIText.Alignment.Automatic) {
									Vector3 lp = textBox[lineCount - 1].gameObject.transform.localPosition;
									lp.x -= Mathf.Abs(textBox[lineCount - 1].gameObject.GetComponent<OtherObjectAction>().getNGUITextlabel.drawingDimensions.x - textBox[lineCount - 1].gameObject.GetComponent<OtherObjectAction>().getNGUITextlabel.drawingDimensions.z) / 2;
									textBox[lineCount - 1].transform.localPosition = lp;
								}
							}
						} else {
							textBox[lineCount - 1].transform.position = basePos[lineCount - 1];
						}
						messageLineCount--;
						if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
							if (textDisp == TextDisplayType.Once) {
								textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), offset, true);
							} else {
								textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), offset, false);
							}
						} else if (dataLinkText != null && dataLinkTextCount < dataLinkText.Length&& dataLinkText[dataLinkTextCount] != null) {
							if (textDisp == TextDisplayType.Once) {
								textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], offset, true);
							} else {
								textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], offset, false);
							}
						}
						process = 2;
					}
					break;
					
				case 10:
					if (formFeed != FormFeedType.AlphaClear) break;
					bool	fAlphaFinish = false;
					for (int i=0; i < lineCount; i++) {
						Color	col = textBox[i].getColor();
						col.a -= Time.deltaTime * alphaClearTime;
						if (col.a < 0) col.a = 0;
						textBox[i].setColor(col.r, col.g, col.b, col.a);
						if (col.a == 0) fAlphaFinish = true;
					}
					
					if (fAlphaFinish) {
						messageLineCount = 0;
						for (int i=0; i < lineCount; i++) {
							textBox[i].setTextBoxMessage(string.Empty , 0, false);
							textBox[i].setMessageStop(false);
						}
						if (message != null && messageObjectCount < message.Count && message[messageObjectCount] != null) {
							textBox[messageLineCount].setTextBoxMessage(message[messageObjectCount].getMessageChar(), offset, false);
						} else if (dataLinkText != null && dataLinkTextCount < dataLinkText.Length&& dataLinkText[dataLinkTextCount] != null) {
							textBox[messageLineCount].setTextBoxMessage(dataLinkText[dataLinkTextCount], offset, false);
						}
						if (textDisp == TextDisplayType.Once) {
							onceDisplay();
						}
						
						process = 11;
					}
					break;
					
				// alpha revival
				case 11:
					if (formFeed != FormFeedType.AlphaClear) break;
					bool	fRevivalFinish = false;

					for (int i=0; i < lineCount; i++) {
						Color	col = textBox[i].getColor();
						col.a += Time.deltaTime * alphaClearTime;
						if (col.a >= this.col[i].a) col.a = this.col[i].a;
						textBox[i].setColor(col.r, col.g, col.b, col.a);
						if (col.a == this.col[i].a) fRevivalFinish = true;
					}
					
					if (fRevivalFinish) {
						process = 2;
					}
					break;
			}
		}
		
		// Applied after the state step, so it overrides any z set by relatingObjectProcess.
		if (fNGUIObject) {
			if (textWindowObj != null) {
				Vector3		vec = textWindowObj.gameObject.transform.localPosition;
				vec.z = -2210f;
				textWindowObj.gameObject.transform.localPosition = vec;
			}
		}
  }
}
}
