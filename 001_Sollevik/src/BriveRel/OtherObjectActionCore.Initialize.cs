/*
 * Prepares an OtherObjectActionCore once the main system is ready. initializeAsync polls every
 * frame until MainSystemCore reports it has initialized, then calls initialize a single time.
 * initialize puts the object on the render layer of the camera matching its kind and resolves its
 * caller and parent through the GameObjectMGR registry. It then registers the object and parses
 * its animation sequences. It records base colour, scale and position, applies the chosen pop-up
 * start state, and builds text, camera-control, trigger and gauge state. Several steps depend on
 * values stored earlier in the same pass, so moving steps changes what later ones read.
 */
using UnityEngine;
using System.Collections;

namespace BriveRel {
    public partial class OtherObjectActionCore : MonoBehaviour {

        /// <summary>
        /// Runs once per component. The pop-up, anchor and text-box steps read values captured
        /// earlier in this method, such as basePos, spriteRenderHeight and nguiScreenSize, so the
        /// order of the blocks matters.
        /// </summary>
        private void        initialize() {
            // Picks the camera whose layer this object is rendered on. Camera and UICamera kinds,
            // and any kind without a case, keep their current layer.
            switch (objectKind) {
            case GameObjectKind.Camera:
                break;
            case GameObjectKind.Item:
            case GameObjectKind.Charactor:
            case GameObjectKind.Ground:
                // Without a main camera object there is no layer to copy, so the object is left on
                // its current layer.
                if (MainCameraMGR.Instance.getObject() == null) {
                    break;
                }
                // World objects (Item, Charactor, Ground) take the main camera's layer so that
                // camera draws them.
                GameObjectMGR.Instance.setRenderLayer(gameObject, MainCameraMGR.Instance.getObject().layer);
                MainSystemCore.debugPrint("MainCamera Layer[" + gameObject.name + "]:" + gameObject.layer);
                break;
            case GameObjectKind.UICamera:
                break;
            case GameObjectKind.UI:
            case GameObjectKind.UIEmpty:
                // NGUI widgets follow the NGUI camera's layer, while other UI objects follow the
                // UI camera's layer.
                if (isNGUIComponent) {
                    if (InputSystem.Instance.getNguiCamera == null) {
                        break;
                    }
                    // For objects whose name starts with "Fade", the direct parent is also moved
                    // to the NGUI camera layer. Only that parent's own layer is set, not its other
                    // children.
                    if (gameObject.name.StartsWith("Fade") &&
                        gameObject.transform.parent != null) {
                        gameObject.transform.parent.gameObject.layer = InputSystem.Instance.getNguiCamera.gameObject.layer;
                    }
                    GameObjectMGR.Instance.setRenderLayer(gameObject, InputSystem.Instance.getNguiCamera.gameObject.layer);
                    MainSystemCore.debugPrint("NGUI Camera Layer[" + gameObject.name + "]:" + gameObject.layer);
                }
                else {
                    if (UICameraMGR.Instance.getObject() == null) {
                        break;
                    }
                    GameObjectMGR.Instance.setRenderLayer(gameObject, UICameraMGR.Instance.getObject().layer);
                    MainSystemCore.debugPrint("UI Camera Layer[" + gameObject.name + "]:" + gameObject.layer);
                }
                break;
            }
            // Set after the layer step, so it is already true during the rest of this method,
            // including the calls near the end.
            fInitialize = true;

            // When positionClear is false, NGUI widgets other than TextBox are placed at nguiPos
            // after envNGUIScreen runs.
            if (!positionClear && objectKind != GameObjectKind.TextBox && isNGUIComponent) {
                envNGUIScreen();
                transform.localPosition = nguiPos;
            }

            // The start position is applied only when no axis equals -10000. One such component on
            // any axis leaves the scene position untouched.
            if (startPos.x != -10000.0f && startPos.y != -10000.0f && startPos.z != -10000.0f) {
                transform.position = startPos;
            }

            // Gauge UI records its scale and position before any anchor adjustment below. The
            // non-NGUI anchor branch re-captures the position afterwards.
            if (objectKind == GameObjectKind.UI) {
                if (gaugeType != GaugeType.None) {
                    gaugeProgressScale = transform.localScale;
                    gaugeProgressPos   = transform.position;
                }
            }

            // Only a caller set by hand is resolved here. If that object is not itself registered
            // (hasGameObject returns -1), the registered object with the same name is used
            // instead. The lookup uses the name GameObjectMGR maps it to, or the caller's own name
            // when that mapping is null or empty.
            if (!fAutoCaller && callerObject != null) {
                if (GameObjectMGR.Instance.hasGameObject(callerObject, GameObjectKind.None) == -1) {
                    string orgName = GameObjectMGR.Instance.getGameObjectName(callerObject.name);
                    if (orgName != null && orgName.Length > 0) {
                    }
                    else {
                        orgName = callerObject.name;
                    }
                    callerObject = GameObjectMGR.Instance.getGameObject(
                                        GameObjectMGR.Instance.hasGameObject(orgName, GameObjectKind.None), false);
                }
                // Remembers whether the caller is an NGUI widget, so the Zoom pop-up below knows
                // whether to use local or world coordinates.
                OtherObjectActionCore other = callerObject.GetComponent<OtherObjectActionCore>();
                if (other != null) {
                    fNGUICaller = other.isNGUIComponent;
                }
            }

            // An animator controller is built only when state labels are configured. If its
            // initialize call fails, animPlayer stays null and it is not added to
            // AnimatorPlayerMGR.
            if (animatorStateLabelSize > 0) {
                animPlayer = new AnimatorPlayer();
                if (animPlayer != null) {
                    animPlayer.setParamControlLabel(animatorParamControlLabel);
                    animPlayer.setStateLabel(animatorStateLabel);
                    animPlayer.setForcedState(animatorForcedState);
                    animPlayer.setParamControl(fAnimatorParamControl);
                    animPlayer.setIdleNumber(animatorIdleNumber);
                    animPlayer.setMotionCancel(fAnimatorMotionCancel);
                    animPlayer.setPlayBaseAnime(fPlayBaseAnime);

                    if (!animPlayer.initialize(this)) {
                        animPlayer = null;
                    }
                    else {
                        AnimatorPlayerMGR.Instance.add(animPlayer);
                    }
                }
            }

            // A legacy Animation component gets its own player, which the Animation pop-up case
            // below depends on.
            if (gameObject.GetComponent<Animation>() != null) {
                animationPlayer = new AnimationPlayer();
                animationPlayer.initialize(gameObject.GetComponent<Animation>());
            }

            // Both sequence fields are reset first, so an empty or null animSequence leaves
            // animSequenceNumber null rather than keeping stale data.
            animSequenceNumber  = null;
            animSequenceCurrent = 0;
            // Parses a free-form list of integers. Digits and '-' build the current token, and any
            // other character ends it. For example, "0,2,-1" gives [0, 2, -1], and "3  5" gives
            // [3, 5] because empty tokens are skipped. The work buffer has SINGLE_WORK_NUM slots,
            // so the string can hold at most that many numbers.
            if (animSequence != null && animSequence.Length > 0) {
                int index = 0;
                int[] animSequenceWork = new int[SINGLE_WORK_NUM];
                string seqWork = string.Empty;
                char[] animStr = animSequence.ToCharArray();
                for (int j = 0; j < animStr.Length; j++) {
                    if (((animStr[j] >= '0') && (animStr[j] <= '9')) || 
                        (animStr[j] == '-')) {
                        seqWork += animStr[j];
                    }
                    else {
                        if (seqWork.Length > 0) {
                            animSequenceWork[index] = int.Parse(seqWork);
                            index++;
                        }
                        seqWork = string.Empty;
                    }
                }
                // Flushes the last token, which has no separator after it.
                if (seqWork.Length > 0) {
                    animSequenceWork[index] = int.Parse(seqWork);
                    index++;
                }
                // Arrays are sized to the number of values found, and every random flag starts
                // false.
                animSequenceRandomFlag = new bool[index];
                animSequenceNumber = new int[index];
                for (int j = 0; j < index; j++) {
                    animSequenceRandomFlag[j] = false;
                    animSequenceNumber[j] = animSequenceWork[j];
                }
            }

            // Same tokenizing as animSequence, applied to the pop-up sequence, but without random
            // flags.
            popupAnimSequenceNumber  = null;
            popupAnimSequenceCurrent = 0;
            if (popupAnimSequence != null && popupAnimSequence.Length > 0) {
                int index = 0;
                int[] animSequenceWork = new int[SINGLE_WORK_NUM];
                string seqWork = string.Empty;
                char[] animStr = popupAnimSequence.ToCharArray();
                for (int j = 0; j < animStr.Length; j++) {
                    if (((animStr[j] >= '0') && (animStr[j] <= '9')) || 
                        (animStr[j] == '-')) {
                        seqWork += animStr[j];
                    }
                    else {
                        if (seqWork.Length > 0) {
                            animSequenceWork[index] = int.Parse(seqWork);
                            index++;
                        }
                        seqWork = string.Empty;
                    }
                }
                if (seqWork.Length > 0) {
                    animSequenceWork[index] = int.Parse(seqWork);
                    index++;
                }
                popupAnimSequenceNumber = new int[index];
                for (int j = 0; j < index; j++) {
                    popupAnimSequenceNumber[j] = animSequenceWork[j];
                }
            }

            // The configured parent is used only when the object has no scene parent yet. It is
            // resolved by name through the registry, so the registered instance becomes the
            // parent, not necessarily the referenced object. If the name is unknown (-1), nothing
            // changes.
            if (parentObject != null && gameObject.transform.parent == null) {
                int index = GameObjectMGR.Instance.hasGameObject(parentObject.transform.name, GameObjectKind.None);
                if (index != -1) {
                    GameObjectMGR.Instance.setParentObject(gameObject, GameObjectMGR.Instance.getGameObject(index, false));
                }
            }

            // A root-level, non-NGUI UI object that renders something itself is placed under the
            // UI camera object. Any one of SpriteRenderer, TextMesh or MeshRenderer is enough.
            // Objects with none of them stay at the root.
            if(!isNGUIComponent && gameObject.transform.parent == null && 
               parentObject == null) {
                switch (objectKind) {
                case GameObjectKind.UI:
                    bool fOwnComponent = false;
                    SpriteRenderer s0 = gameObject.GetComponent<SpriteRenderer>();
                    if (s0 == null) {
                        TextMesh s1 = gameObject.GetComponent<TextMesh>();
                        if (s1 == null) {
                            MeshRenderer s2 = gameObject.GetComponent<MeshRenderer>();
                            if (s2 != null) {
                                fOwnComponent = true;
                            }
                        }
                        else {
                            fOwnComponent = true;
                        }
                    }
                    else {
                        fOwnComponent = true;
                    }
                    if (fOwnComponent) {
                        GameObjectMGR.Instance.setParentObject(gameObject, UICameraMGR.Instance.getObject());
                    }
                    break;
                }
            }

            // Registration happens after re-parenting and layer assignment, so the manager sees
            // the final hierarchy.
            GameObjectMGR.Instance.setGameObject(this, objectKind);

            // For text boxes, the sprite size is converted into screen pixels. For example, with
            // no NGUI, size.x 2, projection width 10, scale 1 and screen width 1000, the result is
            // 2/10*1*1000 = 200 px.
            spriteSource = gameObject.GetComponents<SpriteRenderer>();
            if (objectKind == GameObjectKind.TextBox) {
                Vector2 size = getDimensions(gameObject);
                if (isNGUIComponent) {
                    float manualWidth  = 0.0f;
                    float manualHeight = 0.0f;
                    // NGUI sizes are measured against the UIRoot virtual screen, which is
                    // manualHeight tall and manualHeight times the screen aspect wide. If there is
                    // no NGUI object or UIRoot, both stay 0.
                    if (MainSystemCore.Instance.getNGUIObject != null) {
                        UIRoot targetRoot = MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>();
                        if (targetRoot != null) {
                            float targetAspect = SafeScreen.aspect;
                            manualWidth  = targetRoot.manualHeight * targetAspect;
                            manualHeight = targetRoot.manualHeight;
                        }
                    }
                    spriteRenderWidth  = (int)((size.x / manualWidth  * transform.localScale.x) * SafeScreen.width);
                    spriteRenderHeight = (int)((size.y / manualHeight * transform.localScale.y) * SafeScreen.height);
                }
                else {
                    spriteRenderWidth  = (int)((size.x / UICameraMGR.Instance.getProjectionSizeWidth()  * transform.localScale.x) * SafeScreen.width);
                    spriteRenderHeight = (int)((size.y / UICameraMGR.Instance.getProjectionSizeHeight() * transform.localScale.y) * SafeScreen.height);
                }
            }

            // The first TextMesh's text seeds the text-box message. For NGUI text the message is
            // then cleared, so the empty string wins when both apply.
            textSource   = gameObject.GetComponents<TextMesh>();
            if (textSource != null && textSource.Length > 0) {
                setTextBoxMessage(textSource[0].text);
            }
            if (isNGUIText) {
                setTextBoxMessage(string.Empty);
            }
            
            // Finds the AudioSource whose clip is touchSound. If several match, the last one in
            // component order is kept.
            audioSource = gameObject.GetComponents<AudioSource>();
            foreach (AudioSource targetSource in audioSource) {
                if (touchSound != null && touchSound.Equals(targetSource.clip)) {
                    touchSoundSource = targetSource;
                }
            }

            // Screen anchoring. Non-NGUI UI and TextBox objects anchored Left or Right are shifted
            // in world units, and NGUI widgets that are not centred go through convertNGUIAnchor.
            if (!isNGUIComponent) {
                if (objectKind == GameObjectKind.TextBox ||
                    objectKind == GameObjectKind.UI) {
                    if (scrAnchor == ScreenAnchor.Left ||
                        scrAnchor == ScreenAnchor.Right) {
                        // scrBaseX keeps the authored x before the shift. scrChangeCount stores
                        // the DeviceInfo screen-change count current when the shift was made.
                        scrBaseX = transform.position.x;
                        Vector3 scrPos = new Vector3(transform.position.x,
                                                     transform.position.y,
                                                     transform.position.z);
                        // halfScreen is half the width of a screen at the standard aspect, in UI
                        // camera units.
                        float halfScreen = DeviceInfo.Instance.getStandardScreenAspect *
                                            (UICameraMGR.Instance.getProjectionSizeHeight() / 2);

                        // Keeps the authored distance from the chosen edge while following the
                        // actual projection width. For example, with standard aspect 1.5 and
                        // projection height 10, halfScreen is 7.5. An x of -6 is 1.5 from the left
                        // edge, and with a projection width of 20 the Left anchor gives -10 + 1.5
                        // = -8.5.
                        switch (scrAnchor) {
                        case ScreenAnchor.Left:
                            scrPos.x = -(UICameraMGR.Instance.getProjectionSizeWidth() / 2) + 
                                                    Mathf.Abs((-halfScreen) - (scrPos.x));
                            break;
                        case ScreenAnchor.Right:
                            scrPos.x =  (UICameraMGR.Instance.getProjectionSizeWidth() / 2) -
                                                    Mathf.Abs(( halfScreen) - (scrPos.x));
                            break;
                        }
                        transform.position = scrPos;
                        scrChangeCount     = DeviceInfo.Instance.getChangeScreen;
                        // The gauge position is re-captured because the object has just moved.
                        if (gaugeType != GaugeType.None) {
                            gaugeProgressPos   = transform.position;
                        }
                    }
                }
            }
            else {
                if (scrAnchor != ScreenAnchor.Center) {
                    scrBaseX = transform.localPosition.x;
                    convertNGUIAnchor();
                    scrChangeCount = DeviceInfo.Instance.getChangeScreen;
                }
            }

            // Gauges register with ProgressControl, and the slot index it reports is kept in
            // gaugeObjNumber.
            if (gaugeType != GaugeType.None) {
                ProgressControl.Instance.add(this, gaugeProgress);
                gaugeObjNumber = ProgressControl.Instance.hasObject(this);
            }
            // These base values are the resting state that the pop-up effects below start from.
            // They must be captured before the pop-up switch changes alpha, scale or position.
            baseColor     = getColor();
            baseColor     = new Color(baseColor.r, baseColor.g, baseColor.b, baseColor.a);
            baseScale     = transform.localScale;

            // basePos is local for NGUI widgets and world otherwise. The Zoom case uses the same
            // split when it computes addVec.
            if (isNGUIComponent) {
                basePos   = transform.localPosition;
            }
            else {
                basePos = transform.position;
            }

            // Applies the starting state of the pop-up effect. Each case leaves the object in its
            // "before" pose, or starts a fade or animation.
            Vector3 vec3 = new Vector3();
            switch (objectPopUp) {
            case ExecutePopUpAction.Fade:
                // A full-screen fade starts only while the fader is waiting, so an object that
                // initializes during a running fade does not restart it.
                if (MainSystemCore.Instance.getFadeStatus != FadeMode.Wait) {
                    break;
                }
                MainSystemCore.Instance.setFadeColor(fadeColor);
                MainSystemCore.Instance.setFadeSpeed(fadeSpeed);
                MainSystemCore.Instance.startFade(FadeMode.In);
                break;
            case ExecutePopUpAction.Alpha:
                // alphaMagni is 0, so the object and its direct children start fully transparent.
                // Their original alphas are saved per child so they can be restored.
                alphaMagni = 0.0f;
                setColor(baseColor.r, baseColor.g, baseColor.b, (baseColor.a * alphaMagni));
                spriteAlpha = new float[gameObject.transform.childCount][];
                textAlpha   = new float[gameObject.transform.childCount][];
                objAlpha    = new float[gameObject.transform.childCount];
                // For each direct child, only the first kind found is handled: SpriteRenderers
                // first, otherwise TextMeshes, otherwise a Renderer material with a _Color
                // property. A per-child array is allocated only when that kind exists, and foreach
                // does not touch a missing array when the list is empty.
                for (int j = 0; j < gameObject.transform.childCount; j++) {
                    bool fDone = false;
                    SpriteRenderer[] work = gameObject.transform.GetChild(j).gameObject.GetComponents<SpriteRenderer>();
                    if (work.Length > 0) {
                        spriteAlpha[j] = new float[work.Length];
                    }
                    {
                        int k = 0;
                        foreach (SpriteRenderer child in work) {
                            spriteAlpha[j][k] = child.color.a;
                            child.color = new Color(child.color.r, child.color.g, child.color.b, 
                                                              (child.color.a * alphaMagni));
                            k++;
                            fDone = true;
                        }
                    }
                    if (!fDone) {
                        TextMesh[] tworks = gameObject.transform.GetChild(j).gameObject.GetComponents<TextMesh>();
                        if (tworks.Length > 0) {
                            textAlpha[j] = new float[tworks.Length];
                        }
                        {
                            int k = 0;
                            foreach (TextMesh child in tworks) {
                                textAlpha[j][k] = child.color.a;
                                child.color = new Color(child.color.r, child.color.g, child.color.b, 
                                                               (child.color.a * alphaMagni));
                                k++;
                                fDone = true;
                            }
                        }
                    }
                    if (!fDone) {
                        Renderer other = gameObject.transform.GetChild(j).gameObject.GetComponent<Renderer>();
                        // Reading .material gives the renderer its own material instance. objAlpha
                        // keeps the material colour's alpha before it is scaled.
                        if (other != null && other.material != null) {
                            if (other.material.HasProperty("_Color")) {
                                Color temp = other.material.GetColor("_Color");
                                objAlpha[j] = other.material.color.a;
                                temp.a = temp.a * alphaMagni;
                                other.material.SetColor("_Color", temp);
                            }
                        }
                    }
                }
                break;
            case ExecutePopUpAction.Zoom:
                // Zoom applies only to Item, Charactor, UI, TextBox and UIEmpty.
                if (objectKind != GameObjectKind.Item &&
                    objectKind != GameObjectKind.Charactor &&
                    objectKind != GameObjectKind.UI &&
                    objectKind != GameObjectKind.TextBox &&
                    objectKind != GameObjectKind.UIEmpty) {
                    break;
                }
                // UI kinds keep their z scale and shrink only in x and y. Item and Charactor
                // shrink on all three axes.
                popUpScale = POPUP_MIN_SCALE;
                if (objectKind == GameObjectKind.UI ||
                    objectKind == GameObjectKind.TextBox ||
                    objectKind == GameObjectKind.UIEmpty) {
                    vec3.Set(transform.localScale.x * popUpScale, transform.localScale.y * popUpScale, transform.localScale.z);
                }
                else {
                    vec3.Set(transform.localScale.x * popUpScale, transform.localScale.y * popUpScale, transform.localScale.z * popUpScale);
                }
                transform.localScale = vec3;

                // When the pop-up starts from its caller, the object is placed at the caller's
                // position. addVec stores the offset from there back to basePos, in local
                // coordinates if either side is NGUI and in world coordinates otherwise.
                if (fPopUpFromCaller && callerObject != null) {
                    if (isNGUIComponent || fNGUICaller) {
                        transform.localPosition = getCallerPosition(callerObject);
                        addVec = basePos - transform.localPosition;
                    }
                    else {
                        transform.position = getCallerPosition(callerObject);
                        addVec = basePos - transform.position;
                    }
                }
                break;
            // The Move cases apply only to UI, TextBox and UIEmpty. NGUI widgets are pushed off by
            // one full nguiScreenSize along the axis. Other objects are pushed by screen aspect
            // times 20 world units, for example 1.5 * 20 = 30.
            case ExecutePopUpAction.MoveUp:
                if (objectKind != GameObjectKind.UI &&
                    objectKind != GameObjectKind.TextBox &&
                    objectKind != GameObjectKind.UIEmpty) {
                    break;
                }
                if (isNGUIComponent) {
                    vec3.Set(transform.localPosition.x, transform.localPosition.y + nguiScreenSize.y, transform.localPosition.z);
                    transform.localPosition = vec3;
                }
                else {
                    vec3.Set(transform.position.x, transform.position.y + DeviceInfo.Instance.getScreenAspect * 20, transform.position.z);
                    transform.position = vec3;
                }
                break;
            case ExecutePopUpAction.MoveDown:
                if (objectKind != GameObjectKind.UI &&
                    objectKind != GameObjectKind.TextBox &&
                    objectKind != GameObjectKind.UIEmpty) {
                    break;
                }
                if (isNGUIComponent) {
                    vec3.Set(transform.localPosition.x, transform.localPosition.y - nguiScreenSize.y, transform.localPosition.z);
                    transform.localPosition = vec3;
                }
                else {
                    vec3.Set(transform.position.x, transform.position.y - DeviceInfo.Instance.getScreenAspect * 20, transform.position.z);
                    transform.position = vec3;
                }
                break;
            case ExecutePopUpAction.MoveLeft:
                if (objectKind != GameObjectKind.UI &&
                    objectKind != GameObjectKind.TextBox &&
                    objectKind != GameObjectKind.UIEmpty) {
                    break;
                }
                if (isNGUIComponent) {
                    vec3.Set(transform.localPosition.x - nguiScreenSize.x, transform.localPosition.y, transform.localPosition.z);
                    transform.localPosition = vec3;
                }
                else {
                    vec3.Set(transform.position.x - DeviceInfo.Instance.getScreenAspect * 20, transform.position.y, transform.position.z);
                    transform.position = vec3;
                }
                break;
            case ExecutePopUpAction.MoveRight:
                if (objectKind != GameObjectKind.UI &&
                    objectKind != GameObjectKind.TextBox &&
                    objectKind != GameObjectKind.UIEmpty) {
                    break;
                }
                if (isNGUIComponent) {
                    vec3.Set(transform.localPosition.x + nguiScreenSize.x, transform.localPosition.y, transform.localPosition.z);
                    transform.localPosition = vec3;
                }
                else {
                    vec3.Set(transform.position.x + DeviceInfo.Instance.getScreenAspect * 20, transform.position.y, transform.position.z);
                    transform.position = vec3;
                }
                break;
            // Plays a legacy clip only if nothing is already playing and a pop-up sequence exists.
            case ExecutePopUpAction.Animation:
                if (animationPlayer == null) {
                    break;
                }
                if (animationPlayer.isPlaying(-1)) {
                    break;
                }
                if (popupAnimSequenceNumber == null || popupAnimSequenceNumber.Length == 0) {
                    break;
                }
                // Skips entries below zero or at or above the clip count. For example, with 3
                // clips, [-1, 5, 2] plays clip 2 and leaves popupAnimSequenceCurrent at 3, ready
                // for any following entries.
                popupAnimSequenceCurrent = 0;
                int play = popupAnimSequenceNumber[popupAnimSequenceCurrent++];
                while (play < 0 || play >= animationPlayer.getCount()) {
                    if (popupAnimSequenceCurrent >= popupAnimSequenceNumber.Length) {
                        break;
                    }
                    play = popupAnimSequenceNumber[popupAnimSequenceCurrent++];
                }
                animationPlayer.play(play, 1.0f);
                break;
            case ExecutePopUpAction.Animator:
                if (animPlayer == null || 
                    popupAnimSequenceNumber == null || popupAnimSequenceNumber.Length == 0) {
                    break;
                }
                popupAnimSequenceCurrent = 0;
                // play is declared in the Animation section, and switch sections share one scope,
                // so this assigns the same variable. The first pop-up entry is passed straight to
                // the animator.
                play = popupAnimSequenceNumber[popupAnimSequenceCurrent++];
                animPlayer.playSimple(play, -10000.0f);
                break;
            }

            // A negative wait, or an object without its own Renderer, means no wait. The later
            // line can only disable a renderer that exists, because of this check.
            if (objectPopUpWaitTime < 0.0f ||
                gameObject.GetComponent<Renderer>() == null) {
                objectPopUpWaitTime = 0.0f;
            }
            currentPopUpWaitTime = 0.0f;
            // With a positive wait, the object starts hidden. currentPopUpWaitTime starts at 0.
            if (objectPopUpWaitTime > 0.0f) {
                gameObject.GetComponent<Renderer>().enabled = false;
            }
            if (objectKind == GameObjectKind.TextBox) {
                // Numeric text boxes get a screen-space TextBox positioned in pixels. Y is
                // measured from the top of the screen, so the camera's bottom-up y is flipped with
                // SafeScreen.height - tPos.y.
                if (textBoxType == TextBoxType.Num) {
                    fontScrChangeCount = DeviceInfo.Instance.getChangeScreen;
                    textBox = new TextBox();
                    if (isNGUIComponent) {
                        if (InputSystem.Instance.getNguiCamera != null && textBox != null) {
                            float manualWidth  = 0.0f;
                            float manualHeight = 0.0f;
                            if (MainSystemCore.Instance.getNGUIObject != null) {
                                UIRoot targetRoot = MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>();
                                if (targetRoot != null) {
                                    float targetAspect = SafeScreen.aspect;
                                    manualWidth  = targetRoot.manualHeight * targetAspect;
                                    manualHeight = targetRoot.manualHeight;
                                }
                            }
                            Vector2 pivotValue = Vector2.zero;
                            UI2DSprite t0 = gameObject.GetComponent<UI2DSprite>();
                            if (t0 != null) {
                                pivotValue = t0.pivotOffset;
                            }
                            UISprite t1 = gameObject.GetComponent<UISprite>();
                            if (t1 != null) {
                                pivotValue = t1.pivotOffset;
                            }
                            UITexture t2 = gameObject.GetComponent<UITexture>();
                            if (t2 != null) {
                                pivotValue = t2.pivotOffset;
                            }
                            UILabel t3 = gameObject.GetComponent<UILabel>();
                            if (t3 != null) {
                                pivotValue = t3.pivotOffset;
                            }
                            // pivotOffset is converted to an offset from centre, so a centred
                            // pivot of 0.5 becomes 0. When several NGUI widgets are present, the
                            // last one checked (UILabel) supplies the pivot.
                            pivotValue.x = 0.5f - pivotValue.x;
                            pivotValue.y = 0.5f - pivotValue.y;
                            Vector3 tPos = InputSystem.Instance.getNguiCamera.WorldToScreenPoint(transform.position);
                            // The font size is scaled from UIRoot units to pixels. For example,
                            // fontSize 32, manualHeight 640 and a screen height of 1280 give 64
                            // px.
                            int fsize = (int)(((float)fontSize / manualHeight) * SafeScreen.height);
                            int f_xpos = (int)(tPos.x);
                            int f_ypos = (int)(SafeScreen.height - tPos.y - ((spriteRenderHeight - fsize) / 2));
                            if (t3 != null) {
                                f_ypos -= (int)((fsize / 2.5f) + ((spriteRenderHeight / 1.5f) * pivotValue.y));
                            }
                            else {
                                f_ypos -= (int)(((float)spriteRenderHeight * pivotValue.y));
                            }
                            // textPos is an extra offset authored in UIRoot units and converted to
                            // pixels on each axis.
                            int t_xpos = (int)((textPos.x / manualWidth)  * SafeScreen.width);
                            int t_ypos = (int)((textPos.y / manualHeight) * SafeScreen.height);
                            textBox.start((int)(f_xpos + t_xpos), (int)(f_ypos + t_ypos), fsize, lineCount, fontColor, fontMaxLength, fontAnchor);
                            textBox.setText(firstTextBoxString);
                        }
                    }
                    else {
                        if (UICameraMGR.Instance.getObject() != null && textBox != null) {
                            Vector3 tPos = UICameraMGR.Instance
                                                     .getObject()
                                                     .GetComponent<Camera>()
                                                     .WorldToScreenPoint(transform.position);
                            // Without NGUI, the font size is first converted from pixels to world
                            // units with FONT_PIXEL_TO_UNIT, then scaled by the UI camera
                            // projection height into screen pixels.
                            int fsize = (int)(((float)fontSize / 
                                                FONT_PIXEL_TO_UNIT / 
                                                UICameraMGR.Instance.getProjectionSizeHeight()) * SafeScreen.height);
                            int f_xpos = 0;
                            int f_ypos = (int)(SafeScreen.height - tPos.y - ((spriteRenderHeight - fsize) / 4.0f));
                            // The x start follows the font anchor. Left starts at the sprite's
                            // left edge, Center at its centre, and Right at the right edge minus
                            // half a glyph size.
                            switch (fontAnchor) {
                            case ScreenAnchor.Left:
                                f_xpos = (int)(tPos.x) - (spriteRenderWidth / 2);
                                break;
                            case ScreenAnchor.Center:
                                f_xpos = (int)(tPos.x);
                                break;
                            case ScreenAnchor.Right:
                                f_xpos = (int)(tPos.x) + (spriteRenderWidth / 2) - (fsize / 2);
                                break;
                            }
                            int t_xpos = (int)(((textPos.x / FONT_PIXEL_TO_UNIT) / 
                                                    UICameraMGR.Instance.getProjectionSizeWidth()) * 
                                                        SafeScreen.width);
                            int t_ypos = (int)(((textPos.y / FONT_PIXEL_TO_UNIT) / 
                                                    UICameraMGR.Instance.getProjectionSizeHeight()) * 
                                                        SafeScreen.height);
                            textBox.start((int)(f_xpos + t_xpos), (int)(f_ypos + t_ypos), fsize, lineCount, fontColor, fontMaxLength, fontAnchor);
                            textBox.setText(firstTextBoxString);
                        }
                    }
                }
            }
            // Maps the lite camera-control setting to a CameraControl on the main camera. None
            // clears camCtrl, and values without a case leave it as it is.
            switch (fCamCtrl) {
            case CameraControlTypeLite.Initialize:
                camCtrl = CameraControl.createInstance(MainCameraMGR.Instance.getObject(), CameraControlType.Initialize);
                break;
            case CameraControlTypeLite.Move:
                camCtrl = CameraControl.createInstance(MainCameraMGR.Instance.getObject(), CameraControlType.Move);
                break;
            case CameraControlTypeLite.Roll:
                camCtrl = CameraControl.createInstance(MainCameraMGR.Instance.getObject(), CameraControlType.Roll);
                break;
            case CameraControlTypeLite.Zoom:
                camCtrl = CameraControl.createInstance(MainCameraMGR.Instance.getObject(), CameraControlType.Zoom);
                break;
            case CameraControlTypeLite.None:
                camCtrl = null;
                break;
            }
            // Action triggers are set up only after everything above, including camCtrl and the
            // parsed sequences, is in place.
            initializeActionTrigger();

            // fGaugeProgressChange is raised right before updateGaugeProgress is called.
            fGaugeProgressChange = true;
            updateGaugeProgress();

            // Overridable hook called last with this object. Its base version does nothing.
            intializeNGUILayerPosition(gameObject);
            setIconMoveStatus(iconSourceName, iconSlotName);
        }
        /// <summary>
        /// Empty by default, so only a subclass override adds per-object NGUI layer or position
        /// work at the end of initialize.
        /// </summary>
        public virtual void intializeNGUILayerPosition(GameObject obj) {
        }

        /// <summary>
        /// Coroutine that defers initialize until MainSystemCore exists and reports getInitialize.
        /// It checks once per frame, so initialize runs at the earliest on the frame where both are
        /// true, and only once per run of this coroutine.
        /// </summary>
        private IEnumerator initializeAsync() {
            while (true) {
                if (MainSystemCore.Instance != null) {
                    if (MainSystemCore.Instance.getInitialize) {
                        break;
                    }
                }
                // Yielding null waits one frame before checking again.
                yield return null;
            }
            initialize();
            yield break;
        }
    }
}
