/*
 * Runs once per frame for a scripted game object after initialization. It first services timers
 * and deferred requests: animation timeouts, the NGUI press trigger, scene change, quit, modal
 * escape and BGM volume during a fade. It then re-anchors UI to the screen, runs gauge progress
 * and plays appear/vanish pop-up transitions, returning early while these are active. Text boxes
 * only place their native text box. Other objects run the icon drag-and-slot state machine, poll
 * touch slots to fire action triggers and start follow-up effects tracked by workProcessNumber,
 * and handle two-finger scale and rotation.
 */
using UnityEngine;
using System;

namespace BriveRel
{
    /// <summary>
    /// GameObjectのアクションコマンドのコアメソッドを集めたクラス
    /// </summary>
    public partial class OtherObjectActionCore:MonoBehaviour
    {
        /// <summary>
        /// The stages run in a fixed order, and several of them return early. A pending pop-up
        /// wait, an active gauge update or a pop-up transition therefore keeps touch handling from
        /// running in that frame. Text boxes never reach the touch code.
        /// </summary>
        private void Update()
        {
            // Until fInitialize is set, nothing below runs, and that includes the animation
            // timeouts and deferred scene changes. A request made before initialization waits
            // until the flag turns true.
            if (!fInitialize)
                return;

            // animPlayer.check() runs every frame. A positive animTimer arms a timeout that counts
            // animTime up by frame time. Once animTime reaches it, the player is stopped and
            // animTimer is set back to 0 to disarm it. For example, with animTimer 2.0 at 60
            // frames per second, the stop happens after about 120 frames. animTime itself is not
            // reset in this method.
            if ( animPlayer != null ) {
                animPlayer.check();
                if ( animTimer > 0.0f ) {
                    animTime += Time.deltaTime;
                    if ( animTime >= animTimer ) {
                        animPlayer.stop();
                        animTimer = 0.0f;
                    }
                }
            }

            // The same animTime/animTimer timeout also applies to the legacy animationPlayer. Both
            // players share these two fields, so arming one timer affects whichever player exists.
            if ( animationPlayer != null && animTimer > 0.0f ) {
                animTime += Time.deltaTime;
                if ( animTime >= animTimer ) {
                    animationPlayer.stop();
                    animTimer = 0.0f;
                }
            }

            // fNGUITrigger is consumed here. NGUI_PRESS runs once through executeActionTrigger and
            // the flag is then cleared, so each time the flag is set produces one trigger, inside
            // the frame loop.
            if ( fNGUITrigger ) {
                executeActionTrigger(ActionTrigger.NGUI_PRESS);
                fNGUITrigger = false;
            }

            // A pending scene change is held back while the sound effect is still playing and
            // while the global fade status is Out. Clearing sceneChangeName afterwards makes sure
            // sceneChange is requested only once. A null or empty name means no request.
            if ( sceneChangeName != null && sceneChangeName.Length > 0 ) {
                if ( (playSESound == null || !playSESound.isPlaying) ) {
                    if ( MainSystemCore.Instance.getFadeStatus != FadeMode.Out ) {
                        MainSystemCore.Instance.sceneChange(sceneChangeName);
                        sceneChangeName = null;
                    }
                }
            }

            // A quit request likewise waits for playSESound to finish. fAppQuit is then cleared so
            // setFadeQuit(true) is sent only once.
            if ( fAppQuit ) {
                if ( playSESound == null || !playSESound.isPlaying ) {
                    MainSystemCore.Instance.setFadeQuit(true);
                    fAppQuit = false;
                }
            }

            // While modalDialog is set, activeModalDialog is called every frame. The escape key
            // state is cleared through InputSystem before end() runs, so the same key press does
            // not trigger a second close.
            if ( modalDialog ) {
                MainSystemCore.Instance.activeModalDialog();
                if ( InputSystem.Instance.isEscapeKey ) {
                    InputSystem.Instance.clearEscapeKey();
                    end();
                }
            }

            // While fSoundFade is on, the BGM volume follows the screen fade as bgmVolume times (1
            // - getFadePow). For example, bgmVolume 0.8 with fade power 0.25 gives 0.6. Once the
            // fade status is None, the full bgmVolume is written back.
            if ( fSoundFade && bgmSound != null ) {
                if ( MainSystemCore.Instance.getFadeStatus != FadeMode.None ) {
                    float percent = 1.0f - MainSystemCore.Instance.getFadePow;
                    bgmSound.volume = bgmVolume * percent;
                } else {
                    if ( bgmSound.volume != bgmVolume )
                        bgmSound.volume = bgmVolume;
                }
            }

            // A nonzero objectPopUpWaitTime delays the object's appearance. Until the delay runs
            // out, Update returns here and nothing further runs. When time is up, the Renderer is
            // enabled and the wait is set to 0 so this block is skipped from then on.
            // GetComponent<Renderer>() expects the object to have a renderer.
            if ( objectPopUpWaitTime != 0.0f ) {
                currentPopUpWaitTime += Time.deltaTime;
                if ( currentPopUpWaitTime >= objectPopUpWaitTime ) {
                    gameObject.GetComponent<Renderer>().enabled = true;
                    objectPopUpWaitTime = 0.0f;
                } else {
                    return;
                }
            }

            // スクリーンアンカー設定
            if ( !isNGUIComponent ) {
                // Only non-NGUI UI and TextBox objects anchored Left or Right are re-placed. This
                // happens just when DeviceInfo's getChangeScreen counter differs from the value
                // saved in scrChangeCount, which limits the work to frames after a screen change.
                if ( objectKind == GameObjectKind.UI || objectKind == GameObjectKind.TextBox ) {
                    if ( scrAnchor == ScreenAnchor.Left || scrAnchor == ScreenAnchor.Right ) {
                        if ( scrChangeCount != DeviceInfo.Instance.getChangeScreen ) {
                            Vector3 spos = new Vector3(scrBaseX, transform.position.y, transform.position.z);
                            // x is half the width of the standard-aspect layout in projection
                            // units. The distance from the standard left edge to scrBaseX is kept
                            // and re-measured from the real screen edge. Example: standard aspect
                            // 1.5 and projection height 10 give x = 7.5. With an actual width of
                            // 20 and scrBaseX -5, the distance is |−7.5 − (−5)| = 2.5, so x
                            // becomes −10 + 2.5 = −7.5. The Right case mirrors this.
                            float x = DeviceInfo.Instance.getStandardScreenAspect * (UICameraMGR.Instance.getProjectionSizeHeight() / 2.0f);
                            switch ( scrAnchor ) {
                            case ScreenAnchor.Left:
                                spos.x = -(UICameraMGR.Instance.getProjectionSizeWidth() / 2.0f) + Mathf.Abs(-x - spos.x);
                                break;
                            case ScreenAnchor.Right:
                                spos.x = (UICameraMGR.Instance.getProjectionSizeWidth() / 2.0f) - Mathf.Abs(x - spos.x);
                                break;
                            }
                            // basePos is refreshed along with the position, because the pop-up
                            // movements later in Update use basePos as their start and end point.
                            transform.position = spos;
                            basePos = transform.position;
                            scrChangeCount = DeviceInfo.Instance.getChangeScreen;
                            // Gauges save the new position in gaugeProgressPos and set
                            // fGaugeProgressChange. This lets updateGaugeProgress lay out again
                            // from the moved anchor.
                            if ( gaugeType != GaugeType.None ) {
                                gaugeProgressPos = transform.position;
                                fGaugeProgressChange = true;
                            }
                        }
                    }
                }
            } else {
                // NGUI objects with any anchor other than Center are converted again through
                // convertNGUIAnchor when the screen-change counter moves. scrChangeCount is
                // updated afterwards so this runs once per change.
                if ( scrAnchor != ScreenAnchor.Center ) {
                    if ( scrChangeCount != DeviceInfo.Instance.getChangeScreen ) {
                        // スクリーン変更に応じて位置補正
                        convertNGUIAnchor();
                        scrChangeCount = DeviceInfo.Instance.getChangeScreen;
                    }
                }
                // For a mask target, the local z is set every frame: a fixed offset when
                // fNGUIMaskCancel is set, otherwise 0. This overrides any other z change made to
                // localPosition.
                if ( fNGUIMaskTarget ) {
                    Vector3 vec = gameObject.transform.localPosition;
                    if ( fNGUIMaskCancel ) {
                        vec.z = -2210.0f;
                    } else {
                        vec.z = 0.0f;
                    }
                    gameObject.transform.localPosition = vec;
                }
            }

            // ゲージ制御
            if ( updateGaugeProgress() )
                return;

            // ポップアップ表示
            if ( fPopUp == (int)PopUpMode.Appear && !fPopUpWait ) {
                // This point is reached only when updateGaugeProgress returned false. The block
                // runs while fPopUp is Appear and fPopUpWait is clear. Each branch finishes by
                // calling setExecuteCommand(None) and setting fPopUp to Normal. Until then it
                // keeps running on later frames.
                Vector3 appearScale = new Vector3();
                // Object kinds that an effect does not support finish right away instead of
                // animating. Zoom accepts Object, Charactor, UI, TextBox and UIEmpty. The Move
                // effects accept only UI, TextBox and UIEmpty.
                switch ( objectPopUp ) {
                case ExecutePopUpAction.None:
                    setExecuteCommand(ExecuteCauseAction.None);
                    fPopUp = (int)PopUpMode.Normal;
                    break;
                case ExecutePopUpAction.Fade:
                    // The Fade appear does nothing itself. It waits until the global fade status
                    // goes back to None, then ends.
                    if ( MainSystemCore.Instance.getFadeStatus != FadeMode.None )
                        break;
                    setExecuteCommand(ExecuteCauseAction.None);
                    fPopUp = (int)PopUpMode.Normal;
                    break;
                case ExecutePopUpAction.Alpha:
                    // alphaMagni rises by frame time times popupSpeed. With popupSpeed 2, full
                    // opacity is reached after 0.5 seconds. It is clamped to 1, and the effect
                    // completes in the same frame.
                    alphaMagni += Time.deltaTime * popupSpeed;
                    if ( alphaMagni >= 1.0f ) {
                        setExecuteCommand(ExecuteCauseAction.None);
                        fPopUp = (int)PopUpMode.Normal;
                        alphaMagni = 1.0f;
                    }
                    setColor(baseColor.r, baseColor.g, baseColor.b, baseColor.a * alphaMagni);
                    // Each direct child is faded by one kind of component, in priority order:
                    // SpriteRenderers first, then TextMeshes if it has no sprite, then the
                    // material's _Color if it has neither. The base alphas come from
                    // spriteAlpha[i][j], textAlpha[i][j] and objAlpha[i], indexed by child and
                    // component order. Because of this, those arrays must match the current
                    // hierarchy.
                    for ( int i = 0; i < gameObject.transform.childCount; i++ ) {
                        bool fset = false;
                        SpriteRenderer[] sprites = gameObject.transform.GetChild(i).gameObject.GetComponents<SpriteRenderer>();
                        int j = 0;
                        foreach ( SpriteRenderer sprite in sprites ) {
                            // The alpha is always the stored base alpha times alphaMagni, not the
                            // current alpha. Repeated frames therefore do not stack the fade.
                            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, spriteAlpha[i][j++] * alphaMagni);
                            fset = true;
                        }

                        if ( !fset ) {
                            TextMesh[] textMeshs = gameObject.transform.GetChild(i).gameObject.GetComponents<TextMesh>();
                            j = 0;
                            foreach ( TextMesh textMesh in textMeshs ) {
                                textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, textAlpha[i][j++] * alphaMagni);
                                fset = true;
                            }
                        }

                        if ( !fset ) {
                            Renderer rendererObj = gameObject.transform.GetChild(i).gameObject.GetComponent<Renderer>();
                            if ( rendererObj != null && rendererObj.material != null ) {
                                if ( rendererObj.material.HasProperty("_Color") ) {
                                    Color color = rendererObj.material.GetColor("_Color");
                                    color = new Color(color.r, color.g, color.b, objAlpha[i] * alphaMagni);
                                    rendererObj.material.SetColor("_Color", color);
                                }
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.Zoom:
                    if ( objectKind != GameObjectKind.Object &&
                        objectKind != GameObjectKind.Charactor &&
                        objectKind != GameObjectKind.UI &&
                        objectKind != GameObjectKind.TextBox &&
                        objectKind != GameObjectKind.UIEmpty ) {
                        setExecuteCommand(ExecuteCauseAction.None);
                        fPopUp = (int)PopUpMode.Normal;
                    } else {
                        bool flag = true;
                        // When the pop-up comes from a caller, the object also moves from its
                        // current spot toward basePos by addVec per second. In work, bit 1 marks x
                        // as arrived and bit 2 marks y. Only when both are set (value 3) does flag
                        // allow the pop-up to finish.
                        if ( fPopUpFromCaller && callerObject != null ) {
                            int work = 0;
                            flag = false;
                            // 表示位置を移動させる
                            if ( isNGUIComponent || fNGUICaller ) {
                                Vector3 vec = transform.localPosition;
                                Vector3 addpos = addVec * Time.deltaTime * popupSpeed;
                                vec += addpos;
                                // The sign of addVec decides which overshoot test applies. An axis
                                // snaps to basePos when it passes it or when the step for that
                                // frame is at most POPUP_MIN_SCALE. Example: addVec.x −4,
                                // popupSpeed 2 and a frame of 0.016 s give a step of −0.128, and
                                // the axis snaps once x ≤ basePos.x.
                                if ( addVec.x < 0.0f ) {
                                    if ( vec.x <= basePos.x || Mathf.Abs(addpos.x) <= POPUP_MIN_SCALE ) {
                                        vec.x = basePos.x;
                                        work = 1;
                                    }
                                } else {
                                    if ( vec.x >= basePos.x || Mathf.Abs(addpos.x) <= POPUP_MIN_SCALE ) {
                                        vec.x = basePos.x;
                                        work = 1;
                                    }
                                }
                                if ( addVec.y < 0.0f ) {
                                    if ( vec.y <= basePos.y || Mathf.Abs(addpos.y) <= POPUP_MIN_SCALE ) {
                                        vec.y = basePos.y;
                                        work |= 2;
                                    }
                                } else {
                                    if ( vec.y >= basePos.y || Mathf.Abs(addpos.y) <= POPUP_MIN_SCALE ) {
                                        vec.y = basePos.y;
                                        work |= 2;
                                    }
                                }
                                transform.localPosition = vec;
                            } else {
                                Vector3 vec = transform.position;
                                Vector3 addpos = addVec * Time.deltaTime * popupSpeed;
                                vec += addpos;
                                if ( addVec.x < 0.0f ) {
                                    if ( vec.x <= basePos.x || Mathf.Abs(addpos.x) <= POPUP_MIN_SCALE ) {
                                        vec.x = basePos.x;
                                        work = 1;
                                    }
                                } else {
                                    if ( vec.x >= basePos.x || Mathf.Abs(addpos.x) <= POPUP_MIN_SCALE ) {
                                        vec.x = basePos.x;
                                        work = 1;
                                    }
                                }
                                if ( addVec.y < 0.0f ) {
                                    if ( vec.y <= basePos.y || Mathf.Abs(addpos.y) <= POPUP_MIN_SCALE ) {
                                        vec.y = basePos.y;
                                        work |= 2;
                                    }
                                } else {
                                    if ( vec.y >= basePos.y || Mathf.Abs(addpos.y) <= POPUP_MIN_SCALE ) {
                                        vec.y = basePos.y;
                                        work |= 2;
                                    }
                                }
                                transform.position = vec;
                            }
                            // Arrival requires both axes. If only x or only y snapped, flag stays
                            // false and the appear keeps running on later frames.
                            if ( work == 3 )
                                flag = true;
                        }
                        // popUpScale grows at popupSpeed per second. After it passes 1 it is
                        // clamped, but fPopUp returns to Normal only once the caller-relative
                        // movement has also arrived.
                        popUpScale += Time.deltaTime * popupSpeed;
                        if ( popUpScale > 1.0f ) {
                            popUpScale = 1.0f;
                            setExecuteCommand(ExecuteCauseAction.None);
                            if ( flag ) {
                                // addVec.x is set to this marker value once the appear completes.
                                // The vanish Zoom branch recomputes addVec from the caller's
                                // position when it finds this exact value.
                                addVec = new Vector3(-10000.0f, 0.0f, 0.0f);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        }
                        // UI, TextBox and UIEmpty objects keep their base z scale while zooming.
                        // Other kinds scale z along with x and y.
                        if ( objectKind == GameObjectKind.UI || objectKind == GameObjectKind.TextBox || objectKind == GameObjectKind.UIEmpty )
                            appearScale.Set(baseScale.x * popUpScale, baseScale.y * popUpScale, baseScale.z);
                        else
                            appearScale.Set(baseScale.x * popUpScale, baseScale.y * popUpScale, baseScale.z * popUpScale);
                        transform.localScale = appearScale;
                    }
                    break;
                case ExecutePopUpAction.MoveUp:
                    if ( objectKind != GameObjectKind.UI && objectKind != GameObjectKind.TextBox && objectKind != GameObjectKind.UIEmpty ) {
                        setExecuteCommand(ExecuteCauseAction.None);
                        fPopUp = (int)PopUpMode.Normal;
                    } else {
                        // NGUI objects move in localPosition by nguiScreenSize.y times popupSpeed
                        // per second, heading toward negative y. Once y drops below basePos.y, the
                        // object snaps to basePos and the effect ends. The starting offset is not
                        // set in this method.
                        if ( isNGUIComponent ) {
                            appearScale.Set(0.0f, -nguiScreenSize.y * Time.deltaTime * popupSpeed, 0.0f);
                            transform.localPosition += appearScale;
                            Vector3 vec = transform.localPosition;
                            if ( vec.y < basePos.y ) {
                                transform.localPosition = basePos;
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        } else {
                            // For non-NGUI objects the speed is getScreenAspect × 20 world units
                            // times popupSpeed per second. The vanish branches use the same
                            // distance as the full travel length.
                            appearScale.Set(0.0f, -DeviceInfo.Instance.getScreenAspect * 20.0f * Time.deltaTime * popupSpeed, 0.0f);
                            transform.position += appearScale;
                            Vector3 vec = transform.position;
                            if ( vec.y < basePos.y ) {
                                transform.position = basePos;
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.MoveDown:
                    if ( objectKind != GameObjectKind.UI && objectKind != GameObjectKind.TextBox && objectKind != GameObjectKind.UIEmpty ) {
                        setExecuteCommand(ExecuteCauseAction.None);
                        fPopUp = (int)PopUpMode.Normal;
                    } else {
                        if ( isNGUIComponent ) {
                            // MoveDown mirrors MoveUp: the object rises by positive y steps and
                            // stops once it goes above basePos.y, snapping back to basePos.
                            appearScale.Set(0.0f, nguiScreenSize.y * Time.deltaTime * popupSpeed, 0.0f);
                            transform.localPosition += appearScale;
                            Vector3 vec = transform.localPosition;
                            if ( vec.y > basePos.y ) {
                                transform.localPosition = basePos;
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        } else {
                            appearScale.Set(0.0f, DeviceInfo.Instance.getScreenAspect * 20.0f * Time.deltaTime * popupSpeed, 0.0f);
                            transform.position += appearScale;
                            Vector3 vec = transform.position;
                            if ( vec.y > basePos.y ) {
                                transform.position = basePos;
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.MoveLeft:
                    if ( objectKind != GameObjectKind.UI && objectKind != GameObjectKind.TextBox && objectKind != GameObjectKind.UIEmpty ) {
                        setExecuteCommand(ExecuteCauseAction.None);
                        fPopUp = (int)PopUpMode.Normal;
                    } else {
                        if ( isNGUIComponent ) {
                            // MoveLeft advances in +x and ends once x goes past basePos.x.
                            // MoveRight does the reverse. In each, the overshoot is corrected by
                            // snapping to basePos.
                            appearScale.Set(nguiScreenSize.x * Time.deltaTime * popupSpeed, 0.0f, 0.0f);
                            transform.localPosition += appearScale;
                            Vector3 vec = transform.localPosition;
                            if ( vec.x > basePos.x ) {
                                transform.localPosition = basePos;
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        } else {
                            appearScale.Set(DeviceInfo.Instance.getScreenAspect * 20.0f * Time.deltaTime * popupSpeed, 0.0f, 0.0f);
                            transform.position += appearScale;
                            Vector3 vec = transform.position;
                            if ( vec.x > basePos.x ) {
                                transform.position = basePos;
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.MoveRight:
                    if ( objectKind != GameObjectKind.UI && objectKind != GameObjectKind.TextBox && objectKind != GameObjectKind.UIEmpty ) {
                        setExecuteCommand(ExecuteCauseAction.None);
                        fPopUp = (int)PopUpMode.Normal;
                    } else {
                        if ( isNGUIComponent ) {
                            appearScale.Set(-nguiScreenSize.x * Time.deltaTime * popupSpeed, 0.0f, 0.0f);
                            transform.localPosition += appearScale;
                            Vector3 vec = transform.localPosition;
                            if ( vec.x < basePos.x ) {
                                transform.localPosition = basePos;
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        } else {
                            appearScale.Set(-DeviceInfo.Instance.getScreenAspect * 20.0f * Time.deltaTime * popupSpeed, 0.0f, 0.0f);
                            transform.position += appearScale;
                            Vector3 vec = transform.position;
                            if ( vec.x < basePos.x ) {
                                transform.position = basePos;
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.Animation:
                    if ( animationPlayer == null ) {
                        setExecuteCommand(ExecuteCauseAction.None);
                        fPopUp = (int)PopUpMode.Normal;
                    } else {
                        if ( animationPlayer.isPlaying() )
                            break;
                        // The Animation appear plays popupAnimSequenceNumber in order, one entry
                        // each time the player goes idle. When the index runs off the end, it is
                        // clamped to the last entry so the vanish can play the same list backward
                        // from there.
                        if ( popupAnimSequenceCurrent >= popupAnimSequenceNumber.Length ) {
                            setExecuteCommand(ExecuteCauseAction.None);
                            popupAnimSequenceCurrent = popupAnimSequenceNumber.Length - 1;
                            fPopUp = (int)PopUpMode.Normal;
                        } else {
                            // Entries outside 0..getCount()-1 are skipped by moving on to the next
                            // index. The index after the one played is left in
                            // popupAnimSequenceCurrent.
                            int n = popupAnimSequenceNumber[popupAnimSequenceCurrent++];
                            while ( n < 0 || n >= animationPlayer.getCount() ) {
                                if ( popupAnimSequenceCurrent >= popupAnimSequenceNumber.Length )
                                    break;
                                n = popupAnimSequenceNumber[popupAnimSequenceCurrent++];
                            }
                            animationPlayer.play(n);
                        }
                    }
                    break;
                case ExecutePopUpAction.Animator:
                    // The Animator appear needs animPlayer and a non-empty sequence. Otherwise it
                    // finishes at once. Entries go to playSimple without a range check. After
                    // completing, popupAnimSequenceCurrent is left equal to Length, which is the
                    // starting point the vanish branch's pre-decrement expects.
                    if ( animPlayer == null || popupAnimSequenceNumber == null || popupAnimSequenceNumber.Length == 0 ) {
                        setExecuteCommand(ExecuteCauseAction.None);
                        fPopUp = (int)PopUpMode.Normal;
                    } else {
                        if ( !animPlayer.isPlaying() ) {
                            if ( popupAnimSequenceCurrent >= popupAnimSequenceNumber.Length ) {
                                setExecuteCommand(ExecuteCauseAction.None);
                                fPopUp = (int)PopUpMode.Normal;
                            } else {
                                animPlayer.playSimple(popupAnimSequenceNumber[popupAnimSequenceCurrent++]);
                            }
                        }
                    }
                    break;
                }
                // Update returns here every frame while the appear is active, so neither text box
                // placement nor touch handling runs until fPopUp leaves Appear.
                return;
            } else if ( fPopUp == (int)PopUpMode.Vanish && !fPopUpWait ) {
                // The vanish mirrors the appear, but every branch ends by calling close() instead
                // of returning to Normal. Objects of a kind the effect does not support close
                // immediately.
                Vector3 vanishScale = new Vector3();
                switch ( objectPopUp ) {
                case ExecutePopUpAction.None:
                    close();
                    break;
                case ExecutePopUpAction.Fade:
                    // The Fade vanish starts a global fade out with this object's fadeSpeed and
                    // fadeColor, but only when no fade is running. It closes once the fade status
                    // reports Wait.
                    if ( MainSystemCore.Instance.getFadeStatus == FadeMode.Wait ) {
                        close();
                    } else {
                        if ( MainSystemCore.Instance.getFadeStatus == FadeMode.None ) {
                            MainSystemCore.Instance.setFadeSpeed(fadeSpeed);
                            MainSystemCore.Instance.setFadeColor(fadeColor);
                            MainSystemCore.Instance.startFade(FadeMode.Out);
                        }
                    }
                    break;
                case ExecutePopUpAction.Alpha:
                    // alphaMagni falls at popupSpeed per second and is clamped to 0. Children are
                    // faded with the same base-alpha arrays as the appear, and the object closes
                    // once alpha reaches 0.
                    alphaMagni -= Time.deltaTime * popupSpeed;
                    if ( alphaMagni < 0.0f )
                        alphaMagni = 0.0f;
                    setColor(baseColor.r, baseColor.g, baseColor.b, baseColor.a * alphaMagni);
                    for ( int i = 0; i < gameObject.transform.childCount; i++ ) {
                        bool fset = false;
                        SpriteRenderer[] sprites = gameObject.transform.GetChild(i).gameObject.GetComponents<SpriteRenderer>();
                        int j = 0;
                        foreach ( SpriteRenderer sprite in sprites ) {
                            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, spriteAlpha[i][j++] * alphaMagni);
                            fset = true;
                        }

                        if ( !fset ) {
                            TextMesh[] textMeshs = gameObject.transform.GetChild(i).gameObject.GetComponents<TextMesh>();
                            j = 0;
                            foreach ( TextMesh textMesh in textMeshs ) {
                                textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, textAlpha[i][j++] * alphaMagni);
                                fset = true;
                            }
                        }

                        if ( !fset ) {
                            Renderer rendererObj = gameObject.transform.GetChild(i).gameObject.GetComponent<Renderer>();
                            if ( rendererObj != null && rendererObj.material != null ) {
                                if ( rendererObj.material.HasProperty("_Color") ) {
                                    Color color = rendererObj.material.GetColor("_Color");
                                    color = new Color(color.r, color.g, color.b, objAlpha[i] * alphaMagni);
                                    rendererObj.material.SetColor("_Color", color);
                                }
                            }
                        }
                    }
                    if ( alphaMagni <= 0.0f ) {
                        close();
                    }
                    break;
                case ExecutePopUpAction.Zoom:
                    if ( objectKind != GameObjectKind.Object &&
                        objectKind != GameObjectKind.Charactor &&
                        objectKind != GameObjectKind.UI &&
                        objectKind != GameObjectKind.TextBox &&
                        objectKind != GameObjectKind.UIEmpty ) {
                        close();
                    } else {
                        // popUpScale shrinks at popupSpeed per second. Close happens only when it
                        // is at or below POPUP_MIN_SCALE and, when there is a caller, the object
                        // has also reached the caller's position.
                        popUpScale -= Time.deltaTime * popupSpeed;
                        if ( objectKind == GameObjectKind.UI || objectKind == GameObjectKind.TextBox )
                            vanishScale.Set(baseScale.x * popUpScale, baseScale.y * popUpScale, baseScale.z);
                        else
                            vanishScale.Set(baseScale.x * popUpScale, baseScale.y * popUpScale, baseScale.z * popUpScale);
                        transform.localScale = vanishScale;
                        bool flag = true;
                        // 呼び出し元に近づく
                        if ( fPopUpFromCaller && callerObject != null ) {
                            int work = 0;
                            flag = false;
                            // The target is computed by getCallerPosition every frame, so the
                            // shrinking object heads toward wherever the caller is now. The
                            // per-second vector addVec, however, is fixed once.
                            Vector3 callerpos = getCallerPosition(callerObject);
                            if ( isNGUIComponent || fNGUICaller ) {
                                // addVec is set from the current position to the caller only when
                                // it still holds the marker left by the appear. Later frames keep
                                // the same vector, and arrival is decided by the same bit tests as
                                // in the appear.
                                if ( addVec.x == -10000.0f ) {
                                    addVec = callerpos - transform.localPosition;
                                }
                                Vector3 vec = transform.localPosition;
                                Vector3 addpos = addVec * Time.deltaTime * popupSpeed;
                                vec += addpos;
                                if ( addVec.x < 0.0f ) {
                                    if ( vec.x <= callerpos.x || Mathf.Abs(addpos.x) <= POPUP_MIN_SCALE ) {
                                        vec.x = callerpos.x;
                                        work = 1;
                                    }
                                } else {
                                    if ( vec.x >= callerpos.x || Mathf.Abs(addpos.x) <= POPUP_MIN_SCALE ) {
                                        vec.x = callerpos.x;
                                        work = 1;
                                    }
                                }
                                if ( addVec.y < 0.0f ) {
                                    if ( vec.y <= callerpos.y || Mathf.Abs(addpos.y) <= POPUP_MIN_SCALE ) {
                                        vec.y = callerpos.y;
                                        work |= 2;
                                    }
                                } else {
                                    if ( vec.y >= callerpos.y || Mathf.Abs(addpos.y) <= POPUP_MIN_SCALE ) {
                                        vec.y = callerpos.y;
                                        work |= 2;
                                    }
                                }
                                transform.localPosition = vec;
                            } else {
                                if ( addVec.x == -10000.0f ) {
                                    addVec = callerpos - transform.position;
                                }
                                Vector3 vec = transform.position;	// 自分自身の位置を取得
                                Vector3 addpos = addVec * Time.deltaTime * popupSpeed;
                                vec += addpos;
                                if ( addVec.x < 0.0f ) {
                                    if ( vec.x <= callerpos.x || Mathf.Abs(addpos.x) <= POPUP_MIN_SCALE ) {
                                        vec.x = callerpos.x;
                                        work = 1;
                                    }
                                } else {
                                    if ( vec.x >= callerpos.x || Mathf.Abs(addpos.x) <= POPUP_MIN_SCALE ) {
                                        vec.x = callerpos.x;
                                        work = 1;
                                    }
                                }
                                if ( addVec.y < 0.0f ) {
                                    if ( vec.y <= callerpos.y || Mathf.Abs(addpos.y) <= POPUP_MIN_SCALE ) {
                                        vec.y = callerpos.y;
                                        work |= 2;
                                    }
                                } else {
                                    if ( vec.y >= callerpos.y || Mathf.Abs(addpos.y) <= POPUP_MIN_SCALE ) {
                                        vec.y = callerpos.y;
                                        work |= 2;
                                    }
                                }
                                transform.position = vec;
                            }
                            if ( work == 3 )
                                flag = true;
                        }
                        // An object without a caller keeps flag true, so it closes as soon as its
                        // scale is small enough.
                        if ( popUpScale <= POPUP_MIN_SCALE && flag ) {
                            close();
                        }
                    }
                    break;
                case ExecutePopUpAction.MoveUp:
                    if ( objectKind != GameObjectKind.UI && objectKind != GameObjectKind.TextBox && objectKind != GameObjectKind.UIEmpty ) {
                        close();
                    } else {
                        if ( isNGUIComponent ) {
                            // The vanish MoveUp travels +y and closes after moving more than one
                            // nguiScreenSize.y past basePos. The non-NGUI path uses
                            // getScreenAspect × 20 as the distance.
                            vanishScale.Set(0.0f, nguiScreenSize.y * Time.deltaTime * popupSpeed, 0.0f);
                            transform.localPosition += vanishScale;
                            Vector3 vec = transform.localPosition;
                            // The close check compares against basePos plus a full screen extent,
                            // so in practice the object leaves the screen before closing.
                            if ( vec.y > basePos.y + nguiScreenSize.y ) {
                                close();
                            }
                        } else {
                            vanishScale.Set(0.0f, DeviceInfo.Instance.getScreenAspect * 20.0f * Time.deltaTime * popupSpeed, 0.0f);
                            transform.position += vanishScale;
                            Vector3 vec = transform.position;
                            if ( vec.y > basePos.y + DeviceInfo.Instance.getScreenAspect * 20.0f ) {
                                close();
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.MoveDown:
                    if ( objectKind != GameObjectKind.UI && objectKind != GameObjectKind.TextBox && objectKind != GameObjectKind.UIEmpty ) {
                        close();
                    } else {
                        if ( isNGUIComponent ) {
                            vanishScale.Set(0.0f, -nguiScreenSize.y * Time.deltaTime * popupSpeed, 0.0f);
                            transform.localPosition += vanishScale;
                            Vector3 vec = transform.localPosition;
                            if ( vec.y < basePos.y - nguiScreenSize.y ) {
                                close();
                            }
                        } else {
                            vanishScale.Set(0.0f, -DeviceInfo.Instance.getScreenAspect * 20.0f * Time.deltaTime * popupSpeed, 0.0f);
                            transform.position += vanishScale;
                            Vector3 vec = transform.position;
                            if ( vec.y < basePos.y - DeviceInfo.Instance.getScreenAspect * 20.0f ) {
                                close();
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.MoveLeft:
                    if ( objectKind != GameObjectKind.UI && objectKind != GameObjectKind.TextBox && objectKind != GameObjectKind.UIEmpty ) {
                        close();
                    } else {
                        if ( isNGUIComponent ) {
                            vanishScale.Set(-nguiScreenSize.x * Time.deltaTime * popupSpeed, 0.0f, 0.0f);
                            transform.localPosition += vanishScale;
                            Vector3 vec = transform.localPosition;
                            if ( vec.x < basePos.x - nguiScreenSize.x ) {
                                close();
                            }
                        } else {
                            vanishScale.Set(-DeviceInfo.Instance.getScreenAspect * 20.0f * Time.deltaTime * popupSpeed, 0.0f, 0.0f);
                            transform.position += vanishScale;
                            Vector3 vec = transform.position;
                            if ( vec.x < basePos.x - DeviceInfo.Instance.getScreenAspect * 20.0f ) {
                                close();
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.MoveRight:
                    if ( objectKind != GameObjectKind.UI && objectKind != GameObjectKind.TextBox && objectKind != GameObjectKind.UIEmpty ) {
                        close();
                    } else {
                        if ( isNGUIComponent ) {
                            vanishScale.Set(nguiScreenSize.x * Time.deltaTime * popupSpeed, 0.0f, 0.0f);
                            transform.localPosition += vanishScale;
                            Vector3 vec = transform.localPosition;
                            if ( vec.x > basePos.x + nguiScreenSize.x ) {
                                close();
                            }
                        } else {
                            vanishScale.Set(DeviceInfo.Instance.getScreenAspect * 20.0f * Time.deltaTime * popupSpeed, 0.0f, 0.0f);
                            transform.position += vanishScale;
                            Vector3 vec = transform.position;
                            if ( vec.x > basePos.x + DeviceInfo.Instance.getScreenAspect * 20.0f ) {
                                close();
                            }
                        }
                    }
                    break;
                case ExecutePopUpAction.Animation:
                    if ( animationPlayer == null ) {
                        close();
                    } else {
                        if ( animationPlayer.isPlaying() )
                            break;
                        // The sequence is played backward with a post-decrement, starting from
                        // popupAnimSequenceCurrent clamped to the last index. Invalid entries are
                        // skipped. close() runs once the index is below 0 and the player is idle.
                        if ( popupAnimSequenceCurrent >= 0 ) {
                            if ( popupAnimSequenceCurrent >= popupAnimSequenceNumber.Length ) {
                                popupAnimSequenceCurrent = popupAnimSequenceNumber.Length - 1;
                            }
                            int n = popupAnimSequenceNumber[popupAnimSequenceCurrent--];
                            while ( n < 0 || n >= animationPlayer.getCount() ) {
                                if ( popupAnimSequenceCurrent < 0 )
                                    break;
                                n = popupAnimSequenceNumber[popupAnimSequenceCurrent--];
                            }
                            animationPlayer.play(n);
                        } else {
                            close();
                        }
                    }
                    break;
                case ExecutePopUpAction.Animator:
                    if ( animPlayer == null || popupAnimSequenceNumber == null || popupAnimSequenceNumber.Length == 0 ) {
                        close();
                    } else {
                        if ( !animPlayer.isPlaying() ) {
                            // A pre-decrement is used here because the appear left the index at
                            // Length. Example: with Length 3, entries 2, 1 and 0 are played, and
                            // the next idle frame drops the index to −1 and closes.
                            if ( --popupAnimSequenceCurrent < 0 ) {
                                close();
                            } else {
                                animPlayer.playSimple(popupAnimSequenceNumber[popupAnimSequenceCurrent]);
                            }
                        }
                    }
                    break;
                }
                // Update returns here during the vanish. While fPopUp is Closing, it also returns,
                // so an object that is closing does no further work.
                return;
            } else if ( fPopUp == (int)PopUpMode.Closing ) {
                return;
            }

	        // For a text box, the native text box is placed over the object in screen pixels with
	        // y measured from the top, and then Update returns. Objects of this kind skip the icon
	        // and touch processing.
	        if ( objectKind == GameObjectKind.TextBox ) {
                if ( isNGUIComponent ) {
                    // NGUIのTextBox
                    if ( textBox != null ) {
                        // When the NGUI root and UIRoot are present, screenWidth holds
                        // manualHeight and screenHeight holds manualHeight × SafeScreen.aspect.
                        // Below, textPos.x is divided by screenHeight and textPos.y by
                        // screenWidth.
                        float screenHeight = 0.0f;
                        float screenWidth = 0.0f;
                        GameObject nguiRoot = MainSystemCore.Instance.getNGUIObject;
                        if ( nguiRoot != null ) {
                            UIRoot ui = nguiRoot.GetComponent<UIRoot>();
                            if ( ui != null ) {
                                screenHeight = ui.manualHeight * SafeScreen.aspect;
                                screenWidth = ui.manualHeight;
                            }
                        }

                        // Later components overwrite po: a UILabel pivot wins over a UITexture
                        // pivot, which wins over UISprite, which wins over UI2DSprite.
                        Vector2 po = Vector2.zero;
                        UI2DSprite sprite2d = gameObject.GetComponent<UI2DSprite>();
                        if ( sprite2d != null ) {
                            po = sprite2d.pivotOffset;
                        }
                        UISprite sprite = gameObject.GetComponent<UISprite>();
                        if ( sprite != null ) {
                            po = sprite.pivotOffset;
                        }
                        UITexture texture = gameObject.GetComponent<UITexture>();
                        if ( texture != null ) {
                            po = texture.pivotOffset;
                        }
                        UILabel label = gameObject.GetComponent<UILabel>();
                        if ( label != null ) {
                            po = label.pivotOffset;
                        }
                        // The pivot becomes an offset from the center. For example, pivot (0, 1)
                        // gives po = (0.5, −0.5), and po.y then shifts the text by a fraction of
                        // the sprite height.
                        po.x = 0.5f - po.x;
                        po.y = 0.5f - po.y;
                        // The NGUI camera gives a bottom-origin screen point. Subtracting it from
                        // SafeScreen.height flips it to the top-origin coordinates passed to
                        // setPosition.
                        Vector3 ps = InputSystem.Instance.getNguiCamera.WorldToScreenPoint(transform.position);
                        // The font size is converted from NGUI units to pixels in the same way.
                        // For example, fontSize 40 with manualHeight 720 on a 1080-pixel-high
                        // screen gives 60.
                        int tfont = (int)((fontSize / screenWidth) * SafeScreen.height);
                        int px = (int)(ps.x);
                        // The text is centered vertically within the sprite's render height.
                        // Labels get an extra lift of tfont/2.5 plus (spriteRenderHeight/1.5) ×
                        // po.y, while other components get spriteRenderHeight × po.y.
                        int py = (int)(SafeScreen.height - ps.y - (spriteRenderHeight - tfont) / 2);
                        if ( label != null ) {
                            py -= (int)(tfont / 2.5f + (spriteRenderHeight / 1.5f) * po.y);
                        } else {
                            py -= (int)(spriteRenderHeight * po.y);
                        }
                        int spx = (int)(textPos.x / screenHeight * SafeScreen.width);
                        int spy = (int)(textPos.y / screenWidth * SafeScreen.height);
                        textBox.setPosition(px + spx, py + spy);
                    }
                } else {
                    if ( UICameraMGR.Instance.getObject() != null ) {
                        if ( textBox != null ) {
                            Vector3 ps = UICameraMGR.Instance.getObject().GetComponent<Camera>().WorldToScreenPoint(transform.position);
                            // For non-NGUI objects, the UI camera is used. fontSize and textPos
                            // are converted to world units by FONT_PIXEL_TO_UNIT, then to pixels
                            // through the projection size. The vertical centering here divides by
                            // 4.0 instead of 2.
                            int tfont = (int)(fontSize / FONT_PIXEL_TO_UNIT / UICameraMGR.Instance.getProjectionSizeHeight() * SafeScreen.height);
                            int px = 0;
                            int py = (int)(SafeScreen.height - ps.y - (spriteRenderHeight - tfont) / 4.0f);
                            // fontAnchor moves px by half the sprite render width for Left or
                            // Right. For any other anchor value, px stays 0.
                            switch ( fontAnchor ) {
                            case ScreenAnchor.Left:
                                px = (int)ps.x - spriteRenderWidth / 2;
                                break;
                            case ScreenAnchor.Center:
                                px = (int)ps.x;
                                break;
                            case ScreenAnchor.Right:
                                px = (int)ps.x + spriteRenderWidth / 2;
                                break;
                            }
                            int spx = (int)(textPos.x / FONT_PIXEL_TO_UNIT / UICameraMGR.Instance.getProjectionSizeWidth() * SafeScreen.width);
                            int spy = (int)(textPos.y / FONT_PIXEL_TO_UNIT / UICameraMGR.Instance.getProjectionSizeHeight() * SafeScreen.height);
                            textBox.setPosition(px + spx, py + spy);
                        }
                    }
                }
                // Output text boxes also run executeTextOutput every frame after being placed.
                if ( textBoxType == TextBoxType.Output )
                    executeTextOutput();
                return;
            }

            // ActionTrigger.None is evaluated every frame for non-text objects before any touch
            // handling.
            executeActionTrigger(ActionTrigger.None);

            // This section runs only for icon copies of type Move. iconMoveProc 0 is dragging, 1
            // is returning to the source, 2 is the bounce after returning, 3 is sitting in a slot
            // and 10 is finishing.
            if ( iconType == IconMoveAndSetType.Move ) {
                if ( dragPopUp ) {
                    // With dragPopUp, phases 0 to 2 of dragPopUpProc animate the grab. The copy
                    // grows to scaleTemp × dragScale × 1.15, then settles at scaleTemp ×
                    // dragScale, each step taking dragPopUpWaitTime. Example: scaleTemp 1 and
                    // dragScale 1.2 peak at 1.38 and settle at 1.2. Phase 2 ends at 3, which is
                    // where the return bounce starts.
                    float magni = 1.15f;
                    switch ( dragPopUpProc ) {
                    case 0:
                        dragPopUpTime = 0.0f;
                        dragPopUpScale = scaleTemp * dragScale * magni - scaleTemp;
                        dragPopUpProc++;
                        break;
                    case 1:
                        gameObject.transform.localScale = scaleTemp + (dragPopUpScale * (dragPopUpTime / dragPopUpWaitTime));
                        dragPopUpTime += Time.deltaTime;
                        if ( dragPopUpTime >= dragPopUpWaitTime ) {
                            gameObject.transform.localScale = scaleTemp * dragScale * magni;
                            dragPopUpTime = 0.0f;
                            dragPopUpScale = scaleTemp * dragScale - scaleTemp * dragScale * magni;
                            dragPopUpProc++;
                        }
                        break;
                    case 2:
                        gameObject.transform.localScale = scaleTemp * dragScale * magni + (dragPopUpScale * (dragPopUpTime / dragPopUpWaitTime));
                        dragPopUpTime += Time.deltaTime;
                        if ( dragPopUpTime >= dragPopUpWaitTime ) {
                            gameObject.transform.localScale = scaleTemp * dragScale;
                            dragPopUpTime = 0.0f;
                            dragPopUpProc++;
                        }
                        break;
                    }
                } else {
                    // Without dragPopUp, the dragged scale is applied every frame except in slot
                    // state 3, where capture has already set scaleTemp.
                    if ( iconMoveProc != 3 )
                        gameObject.transform.localScale = scaleTemp * dragScale;
                }

                switch ( iconMoveProc ) {
                case 0:
                    // If the source object is gone, the copy ends right away.
                    if ( iconSourceObject == null ) {
                        end();
                        return;
                    }
                    // The drag ends once the tracked touch slot reports it is no longer touching.
                    if ( fDrag != -1 ) {
                        TouchInfo info = InputSystem.Instance.getTouchInfo(fDrag);
                        if ( info != null ) {
                            if ( !info.isTouch() ) {
                                fDrag = -1;
                            }
                        }
                    }
                    // ドラッグが終了時にアイコンが所定の位置にあるか調べる
                    if ( fDrag == -1 ) {
                        // On release outside a slot, the copy finishes directly unless
                        // fIconReturnMove is set. If it is set, the offset back to the source and
                        // the start position are saved for the linear return in state 1. Update
                        // returns so this frame does no touch work.
                        if ( !fIconReturnMove ) {
                            iconMoveProc = 10;
                        } else {
                            iconMovePos = iconSourceObject.transform.position - gameObject.transform.position;
                            iconMovePosBase = gameObject.transform.position;
                            iconMoveProc++;
                        }
                        return;
                    } else {
                        // While dragging, UI objects are searched for an OtherObjectAction of type
                        // Slot that is free and closer than its own iconSlotDistance. The first
                        // one found captures the icon.
                        iconSettingSlot = null;
                        for ( int i = 0; i < GameObjectMGR.Instance.getGameObjectCount(GameObjectKind.UI); i++ ) {
                            GameObject uiobj = GameObjectMGR.Instance.getGameObject(GameObjectKind.UI, i);
                            if ( uiobj == null )
                                continue;
                            OtherObjectAction oobj = uiobj.GetComponent<OtherObjectAction>();
                            if ( oobj == null || oobj.iconType != IconMoveAndSetType.Slot )
                                continue;
                            Vector3 vv = uiobj.transform.position - gameObject.transform.position;
                            float dist = Mathf.Sqrt(vv.x * vv.x + vv.y * vv.y + vv.z * vv.z);
                            if ( dist < oobj.iconSlotDistance && !oobj.iconSlotSet ) {
                                iconSettingSlot = uiobj;
                                if ( dragPopUp ) {
                                    dragPopUpProc2 = 0;
                                    dragPopUpTime = 0.0f;
                                    dragPopUpScale = scaleTemp - scaleTemp * dragScale;
                                } else {
                                    gameObject.transform.localScale = scaleTemp;
                                }
                                // On capture, the copy and its direct children move down 5 layers,
                                // and the slot is marked occupied. Setting dragPopUpProc to 3
                                // stops the grab animation, and state 3 is entered. With
                                // dragPopUp, dragPopUpScale is prepared for the shrink back to
                                // scaleTemp.
                                setObjectLayer(gameObject, getObjectLayer(gameObject) - 5);
                                for ( int j = 0; j < gameObject.transform.childCount; j++ ) {
                                    setObjectLayer(gameObject.transform.GetChild(j).gameObject, getObjectLayer(gameObject.transform.GetChild(j).gameObject) - 5);
                                }
                                iconSlotName = iconSettingSlot.name;
                                oobj.iconSlotSet = true;
                                dragPopUpProc = 3;
                                iconMoveProc = 3;
                                break;
                            }
                        }
                        // Each frame spent dragging resets the return timer, so state 1 always
                        // starts from zero.
                        iconMoveTimePool = 0.0f;
                        break;
                    }
                case 1:
                    {
                        // The return is linear in time. With iconMoveTime 0.5 and 0.25 seconds
                        // elapsed, p is 0.5, so the copy is halfway between its release point and
                        // the source. The last frame snaps exactly onto the source.
                        float p = iconMoveTimePool / iconMoveTime;
                        if ( p > 1.0f )
                            p = 1.0f;
                        gameObject.transform.position = iconMovePosBase + (iconMovePos * p);
                        iconMoveTimePool += Time.deltaTime;
                        if ( iconMoveTimePool >= iconMoveTime ) {
                            gameObject.transform.position = iconMovePosBase + iconMovePos;
                            if ( dragPopUp ) {
                                iconMoveProc++;
                            } else {
                                iconMoveProc = 10;
                            }
                        }
                    }
                    return;
                case 2:
                    // The return bounce shrinks from scaleTemp × dragScale to 0.75 × scaleTemp,
                    // then grows back to scaleTemp, each step taking dragPopUpWaitTime, and then
                    // moves to state 10.
                    switch ( dragPopUpProc ) {
                    case 3:
                        dragPopUpTime = 0.0f;
                        dragPopUpScale = scaleTemp * 0.75f - scaleTemp * dragScale;
                        dragPopUpProc++;
                        break;
                    case 4:
                        gameObject.transform.localScale = scaleTemp * dragScale + (dragPopUpScale * (dragPopUpTime / dragPopUpWaitTime));
                        dragPopUpTime += Time.deltaTime;
                        if ( dragPopUpTime >= dragPopUpWaitTime ) {
                            gameObject.transform.localScale = scaleTemp * 0.75f;
                            dragPopUpTime = 0.0f;
                            dragPopUpScale = scaleTemp - scaleTemp * 0.75f;
                            dragPopUpProc++;
                        }
                        break;
                    case 5:
                        gameObject.transform.localScale = scaleTemp * 0.75f + (dragPopUpScale * (dragPopUpTime / dragPopUpWaitTime));
                        dragPopUpTime += Time.deltaTime;
                        if ( dragPopUpTime >= dragPopUpWaitTime ) {
                            dragPopUpTime = 0.0f;
                            dragPopUpProc++;
                            iconMoveProc = 10;
                        }
                        break;
                    }
                    return;
                case 3:
                    {
                        // In the slot, the touch is still followed: at the end of Update the
                        // finger-driven position is saved in iconTouchPosTemp and the copy is
                        // snapped back to the slot. This section measures how far the finger has
                        // moved away from the slot.
                        if ( fDrag != -1 ) {
                            TouchInfo info = InputSystem.Instance.getTouchInfo(fDrag);
                            if ( info != null ) {
                                if ( !info.isTouch() ) {
                                    fDrag = -1;
                                }
                            }
                        }
                        OtherObjectAction oobj = iconSettingSlot.GetComponent<OtherObjectAction>();
                        if ( oobj != null && oobj.iconType == IconMoveAndSetType.Slot ) {
                            Vector3 vv = iconSettingSlot.transform.position - iconTouchPosTemp;
                            float dist = Mathf.Sqrt(vv.x * vv.x + vv.y * vv.y + vv.z * vv.z);
                            // Once the finger position is at least iconSlotDistance from the slot,
                            // the copy is released. Without dragPopUp, this happens at once: the
                            // dragged scale comes back, layers go up 5, the state returns to 0 and
                            // the slot is freed. With dragPopUp, the same steps wait for the grow
                            // animation in dragPopUpProc2 1.
                            if ( dist >= oobj.iconSlotDistance ) {
                                if ( dragPopUp ) {
                                    dragPopUpProc2 = 1;
                                } else {
                                    gameObject.transform.localScale = scaleTemp * dragScale;
                                    setObjectLayer(gameObject, getObjectLayer(gameObject) + 5);
                                    for ( int j = 0; j < gameObject.transform.childCount; j++ ) {
                                        setObjectLayer(gameObject.transform.GetChild(j).gameObject, getObjectLayer(gameObject.transform.GetChild(j).gameObject) + 5);
                                    }
                                    iconMoveProc = 0;
                                    iconSettingSlot = null;
                                    oobj.iconSlotSet = false;
                                }
                            }
                            if ( dragPopUp ) {
                                switch ( dragPopUpProc2 ) {
                                // dragPopUpProc2 0 shrinks from the dragged scale to scaleTemp
                                // after capture. At the end it stores the reverse delta for a
                                // later release and goes idle at −1.
                                case 0:
                                    gameObject.transform.localScale = scaleTemp * dragScale + (dragPopUpScale * (dragPopUpTime / dragPopUpWaitTime));
                                    dragPopUpTime += Time.deltaTime;
                                    if ( dragPopUpTime >= dragPopUpWaitTime ) {
                                        dragPopUpTime = 0.0f;
                                        dragPopUpScale = scaleTemp * dragScale - scaleTemp;
                                        gameObject.transform.localScale = scaleTemp;
                                        dragPopUpProc2 = -1;
                                    }
                                    break;
                                case 1:
                                    gameObject.transform.localScale = scaleTemp + (dragPopUpScale * (dragPopUpTime / dragPopUpWaitTime));
                                    dragPopUpTime += Time.deltaTime;
                                    if ( dragPopUpTime >= dragPopUpWaitTime ) {
                                        dragPopUpTime = 0.0f;
                                        gameObject.transform.localScale = scaleTemp * dragScale;
                                        dragPopUpProc2 = -1;
                                        setObjectLayer(gameObject, getObjectLayer(gameObject) + 5);
                                        for ( int j = 0; j < gameObject.transform.childCount; j++ ) {
                                            setObjectLayer(gameObject.transform.GetChild(j).gameObject, getObjectLayer(gameObject.transform.GetChild(j).gameObject) + 5);
                                        }
                                        iconMoveProc = 0;
                                        iconSettingSlot = null;
                                        oobj.iconSlotSet = false;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case 10:
                    // Finishing brings back the source if its own iconSourceDisable setting hid
                    // it, and then ends the copy.
                    OtherObjectAction soanp = iconSourceObject.GetComponent<OtherObjectAction>();
                    if ( soanp != null ) {
                        if ( soanp.iconSourceDisable ) {
                            soanp.gameObject.SetActive(true);
                        }
                    }
                    end();
                    return;
                default:
                    break;
                }
            }

            // touchStatus and touchInfoNumber are reset every frame, so they describe only this
            // frame's touch. fUpdate records whether status 5 was seen, and a flick glide uses it
            // to stop.
            touchStatus = -1;
            touchInfoNumber = -1;
            bool fUpdate = false;

            // Touch slots are polled when any touchCheck bit is set or when the object is an icon
            // Source. A slot already marked through setTouchUse is skipped.
            if ( touchCheck != 0 || iconType == IconMoveAndSetType.Source ) {
                // タッチ制御が指定されているのでタッチ状態を検出する
                for ( int i = 0; i < InputSystem.TOUCH_EVENT_COUNT; ++i ) {
                    TouchInfo info = InputSystem.Instance.getTouchInfo(i);
                    if ( info == null )
                        continue;
                    if ( InputSystem.Instance.isTouchUse(i) )
                        continue; // タッチが使用されている

                    bool touchProc = true;

                    int tns = -1;
                    // For the slot holding the press, status 3 and status 6 are kept in tns only
                    // when touchCheck has bit 8 or bit 64 respectively. Otherwise touchProc stays
                    // true and tns is cleared again further down.
                    if ( pressTouchNumber != -1 && pressTouchNumber == i ) {
                        if ( info.getStatus() == 3 ) {
                            tns = 3;
                            if ( ( touchCheck & 8 ) != 0 ) {
                                touchProc = false;
                            }
                        }
                        if ( info.getStatus() == 6 ) {
                            tns = 6;
                            if ( ( touchCheck & 64 ) != 0 ) {
                                touchProc = false;
                            }
                        }
                    }

                    // A slot is accepted in three cases. It is locked to this object. Or, while a
                    // press is being tracked, it is that exact slot. Or its touch handle is this
                    // object, and then the slot is locked to it while the touch is held.
                    if ( info.getLockObject() != null && (info.getLockObject()).Equals(gameObject) ) {
                        ;
                    } else if ( pressTouchNumber != -1 ) {
                        if ( pressTouchNumber != i ) {
                            continue;
                        }
                    } else {
                        if ( info.getTouchObjectHandle() == null || !(info.getTouchObjectHandle()).Equals(gameObject) ) {
                            continue; // ハンドル保持しているGameObjectと異なる
                        } else {
                            if ( info.isTouch() ) {
                                // タッチ状態が終了していない場合はハンドル保持する
                                info.setLockObject(gameObject);
                            }
                        }
                    }

                    // Status 5 restarts the icon Source's hold timer and sets fUpdate.
                    if ( info.getStatus() == 5 ) {
                        if ( iconType == IconMoveAndSetType.Source ) {
                            iconTime = 0.0f;
                        }
                        fUpdate = true;
                    }

                    // A press starts being tracked on status 5 or 4 and stops once the touch ends.
                    // pressTouchGameObj keeps the object that was under the finger.
                    if ( pressTouchNumber == -1 ) {
                        if ( info.getStatus() == 5 || info.getStatus() == 4 ) {
                            pressTouchGameObj = info.getTouchObjectHandle();
                            pressTouchNumber = i;
                        }
                    } else {
                        // A status 3 press on an Object or Charactor with fObjectOperation and
                        // touchCheck bit 8 throws the pressed Rigidbody. The call zeroes this
                        // object's Rigidbody velocity and applies the force to pressTouchGameObj's
                        // Rigidbody.
                        if ( ( objectKind == GameObjectKind.Object || objectKind == GameObjectKind.Charactor ) &&
                            fObjectOperation && tns == 3 && ( touchCheck & 8 ) != 0 &&
                            pressTouchGameObj != null && (pressTouchGameObj.transform).GetComponent<Rigidbody>() != null ) {
                            if ( MainCameraMGR.Instance != null && MainCameraMGR.Instance.getObject() != null ) {
                                (transform).GetComponent<Rigidbody>().velocity = Vector3.zero;
                                float flickMagni = 1.4f;
                                // Example: flickPow 100 gives fFlickPower 100 × 0.7 × 1.4 = 98.
                                // The lateral factor is then 200 + 98 × 0.2 × 1.4 = 227.44, and
                                // the depth force is 30 + 98 = 128.
                                float fFlickPower = info.flickPow * 0.7f * flickMagni;
                                Vector3 rflick = new Vector3(info.flickVec.x * (200 + fFlickPower * 0.2f * flickMagni), info.flickVec.y * (200 + fFlickPower * 0.2f * flickMagni), 30 + fFlickPower);
                                // The force is turned by the main camera's local rotation, so a
                                // flick pushes relative to the view. The slot is then consumed and
                                // a touched object is reported to GameObjectMGR.
                                rflick = Matrix4x4.TRS(Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, Vector3.one).MultiplyVector(rflick);
                                (pressTouchGameObj.transform).GetComponent<Rigidbody>().AddForce(rflick.x, rflick.y, rflick.z);
                                // 他のアクション禁止
                                InputSystem.Instance.setTouchUse(i);
                                GameObjectMGR.Instance.setTouchObject(true);
                            }
                        }
                        if ( !info.isTouch() ) {
                            pressTouchNumber = -1;
                        }
                    }

                    // ドラッグ状態で時間が経ったらオブジェクトを生成する
                    if ( iconType == IconMoveAndSetType.Source && fDrag != -1 ) {
                        // While a Source is dragged, iconTime builds up. When it reaches dragTime,
                        // a Move copy is created from this object, and the source stops dragging.
                        iconTime += Time.deltaTime;
                        if ( iconTime >= dragTime ) {
                            // アイコンを複製する
                            GameObject iconobj = GameObjectMGR.Instance.createGameObject(gameObject);
                            if ( iconobj != null ) {
                                // The copy takes over the drag settings, the touch slot and the
                                // lock. touchCheck 16 with ActionSrideHV makes it follow the
                                // finger, and its layers are 5 above the source. The loop then
                                // breaks, so this slot does no other work for the source in this
                                // frame.
                                iconobj.name = "MAS" + gameObject.name;
                                OtherObjectAction ooa = iconobj.GetComponent<OtherObjectAction>();
                                if ( ooa != null ) {
                                    ooa.iconSourceObject = gameObject;
                                    ooa.iconType = IconMoveAndSetType.Move;
                                    ooa.dragScale = dragScale;
                                    ooa.dragPopUp = dragPopUp;
                                    ooa.dragPopUpWaitTime = dragPopUpWaitTime;
                                    ooa.fIconReturnMove = fIconReturnMove;
                                    ooa.iconMoveTime = iconMoveTime;
                                    ooa.iconSourceName = gameObject.name;
                                    ooa.scaleTemp = gameObject.transform.localScale;
                                    ooa.touchCheck = 16;
                                    ooa.touchControl = TouchControl.ActionSrideHV;
                                    // レイヤー移動
                                    setObjectLayer(iconobj, getObjectLayer(gameObject) + 5);
                                    for ( int j = 0; j < iconobj.transform.childCount; j++ ) {
                                        setObjectLayer(iconobj.transform.GetChild(j).gameObject, getObjectLayer(gameObject.transform.GetChild(j).gameObject) + 5);
                                    }
                                    // The copy's screen depth and offset are computed against the
                                    // source's position. The copy therefore starts exactly where
                                    // the source sits under the finger.
                                    if ( info.getCamera() != null ) {
                                        ooa.touchCamPos = info.getCamera().WorldToScreenPoint(transform.position);
                                        ooa.touchOffset = transform.position - info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, touchCamPos.z));
                                        ooa.touchCount = info.getTouchCount();
                                    }
                                    ooa.fDrag = i;
                                    info.setLockObject(iconobj);
                                    // ドラッグ終了
                                    fDrag = -1;
                                    touchCount = -1;
                                    if ( iconSourceDisable ) {
                                        gameObject.SetActive(false);
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // Any status 3 or 6 kept above survives only when its touchCheck bit set
                    // touchProc false.
                    if ( touchProc )
                        tns = -1;

                    // Each touchCheck bit enables one status: 1 for 0, 2 for 1, 4 for 2, 16 for 4
                    // and 32 for 5. Later checks overwrite tns, so when several apply, the last
                    // match is kept.
                    if ( ( touchCheck & 1 ) != 0 ) {
                        if ( info.getStatus() == 0 ) {
                            tns = 0;
                        }
                    }
                    if ( ( touchCheck & 2 ) != 0 ) {
                        if ( info.getStatus() == 1 ) {
                            tns = 1;
                        }
                    }
                    if ( ( touchCheck & 4 ) != 0 ) {
                        if ( info.getStatus() == 2 ) {
                            tns = 2;
                        }
                        // With bit 4, startCamCtrl is called every frame while this slot is
                        // dragging, whatever its status.
                        if ( fDrag == i ) {
                            startCamCtrl();
                        }
                    }
                    if ( ( touchCheck & 16 ) != 0 ) {
                        if ( info.getStatus() == 4 ) {
                            tns = 4;
                        }
                    }
                    if ( ( touchCheck & 32 ) != 0 ) {
                        if ( info.getStatus() == 5 ) {
                            tns = 5;
                        }
                    }

                    // A recognized status is exposed through touchStatus, touchPos, the world
                    // point at depth 0 and touchInfoNumber. This path needs info.getCamera() to be
                    // set.
                    if ( tns != -1 ) {
                        touchStatus = tns;
                        touchPos = info.getStatusPos();
                        touchScreenPos = info.getCamera().ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0.0f));
                        touchInfoNumber = i;
                    }

                    // Drag tracking applies only to a free drag or to the slot already dragging.
                    // On status 5, the screen depth and the offset from the touch to the object
                    // are captured, so the object keeps its position relative to the finger.
                    // Without a camera, raw screen coordinates are used. touchCount ties the drag
                    // to that particular touch.
                    if ( fDrag == -1 || fDrag == i ) {
                        if ( info.getStatus() == 5 ) {
                            if ( info.getCamera() != null ) {
                                touchCamPos = info.getCamera().WorldToScreenPoint(transform.position);
                                touchOffset = transform.position - info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, touchCamPos.z));
                                touchCount = info.getTouchCount();
                            } else {
                                touchOffset.Set(transform.position.x - info.getStatusPos().x, transform.position.y - info.getStatusPos().y, 0.0f);
                                touchCount = info.getTouchCount();
                            }
                            fDrag = i;
                        }
                        // Releasing the touch clears both the drag slot and touchCount.
                        if ( fDrag != -1 ) {
                            if ( !info.isTouch() ) {
                                fDrag = -1;
                                touchCount = -1;
                            }
                        }

                        // Slide controls follow the finger only while the touch is held and its
                        // count still matches. A new touch reusing the slot does not move the
                        // object until status 5 captures again.
                        if ( ( info.isTouch() && touchCount == info.getTouchCount() )
                            && ( touchControl == TouchControl.ActionSrideHV || touchControl == TouchControl.ActionSrideH || touchControl == TouchControl.ActionSrideV ||
                               touchControl == TouchControl.ActionSrideMoveHV || touchControl == TouchControl.ActionSrideMoveH || touchControl == TouchControl.ActionSrideMoveV ) ) {
                            if ( info.getCamera() != null ) {
                                Vector3 vp = new Vector3();
                                vp.Set(info.getStatusPos().x, info.getStatusPos().y, touchCamPos.z);
                                Vector3 pos = info.getCamera().ScreenToWorldPoint(vp) + touchOffset;
                                // Horizontal slides keep the current y, and vertical slides keep
                                // the current x.
                                if ( touchControl == TouchControl.ActionSrideH ) {
                                    pos.y = gameObject.transform.position.y;
                                } else if ( touchControl == TouchControl.ActionSrideV ) {
                                    pos.x = gameObject.transform.position.x;
                                }
                                // If a ground height is set and the position would sink below it,
                                // y is clamped to groundY. A ray of up to 30 units is cast from
                                // the main camera through the touch point.
                                if ( groundY != INIT_GROUND_Y ) {
                                    if ( pos.y < groundY ) {
                                        if ( MainCameraMGR.Instance != null && MainCameraMGR.Instance.getObject() != null ) {
                                            pos.y = groundY;
                                            // カメラと自分の間にオブジェクトが存在しないか確認する
                                            RaycastHit hit3d = new RaycastHit();
                                            // If the ray hits this object, x and z stay where they
                                            // are. Otherwise the object is pushed along the main
                                            // camera's local −z by 1.1 × camera distance × frame
                                            // time. For example, distance 10 and a frame of 0.016
                                            // s give 0.176 units.
                                            if ( Physics.Raycast(MainCameraMGR.Instance.getObject().GetComponent<Camera>().ScreenPointToRay(new Vector3(info.getStatusPos().x, info.getStatusPos().y, 0.0f)), out hit3d, 30.0f) ) {
                                                if ( ( hit3d.collider.gameObject ).Equals(gameObject) ) {
                                                    pos.x = gameObject.transform.position.x;
                                                    pos.z = gameObject.transform.position.z;
                                                } else {
                                                    Vector3 vvv = MainCameraMGR.Instance.getObject().transform.position - gameObject.gameObject.transform.position;
                                                    float vdist = Mathf.Sqrt(vvv.x * vvv.x + vvv.y * vvv.y + vvv.z * vvv.z);
                                                    Vector3 vv = new Vector3(0.0f, 0.0f, -vdist * 1.1f * Time.deltaTime);
                                                    vv = Matrix4x4.TRS(Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, Vector3.one).MultiplyVector(vv);
                                                    pos.x += vv.x;
                                                    pos.z += vv.z;
                                                }
                                            }
                                            // After the clamp, depth and offset are re-captured.
                                            // The next frame then continues from the clamped
                                            // position instead of jumping back under the finger.
                                            transform.position = pos;
                                            touchCamPos = info.getCamera().WorldToScreenPoint(transform.position);
                                            touchOffset = transform.position - info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, touchCamPos.z));
                                        }
                                    } else {
                                        transform.position = pos;
                                    }
                                } else {
                                    transform.position = pos;
                                }
                                // Velocity is zeroed so physics does not pull against the finger,
                                // and the slot is consumed.
                                if ( ( transform).GetComponent<Rigidbody>() != null ) {
                                    ( transform).GetComponent<Rigidbody>().velocity = Vector3.zero;
                                }
                                // 他のアクション禁止
                                InputSystem.Instance.setTouchUse(i);
                            } else {
                                // Without a camera, the object is placed directly in screen
                                // coordinates plus the captured offset.
                                Vector3 pos = new Vector3(info.getStatusPos().x + touchOffset.x, info.getStatusPos().y + touchOffset.y, transform.position.z);
                                if ( touchControl == TouchControl.ActionSrideH ) {
                                    pos.y = gameObject.transform.position.y;
                                } else if ( touchControl == TouchControl.ActionSrideV ) {
                                    pos.x = gameObject.transform.position.x;
                                }
                                transform.position = pos;
                                // 他のアクション禁止
                                InputSystem.Instance.setTouchUse(i);
                            }

                            // The SRIDE trigger fires, and the loop breaks. While sliding, the
                            // status dispatch below and all later slots are skipped for this
                            // frame.
                            executeActionTrigger(ActionTrigger.SRIDE);

                            break;
                        }
                    }

                    // A recognized status consumes the slot and is handled according to
                    // touchControl. Only the first such slot is handled, because the block ends
                    // with a break.
                    if ( tns != -1 ) {
                        // 他のアクション禁止
                        InputSystem.Instance.setTouchUse(i);

                        bool fSound = false;
                        switch ( touchControl ) {
                            // タッチ状態取得のみ
                        case TouchControl.InfoOnly:
                            // Trigger IDs are formed as ActionTrigger.SHIT plus the status.
                            // ActionTrigger must therefore list its values in the same order as
                            // the status codes.
                            executeActionTrigger((ActionTrigger)(ActionTrigger.SHIT + info.getStatus()));
                            setExecuteCommand(ExecuteCauseAction.Touch);
                            GameObjectMGR.Instance.setTouchObject(true);
                            fSound = true;
                            break;
                            // ゲームオブジェクトアクション停止
                        case TouchControl.ActionStop:
                            setExecuteCommand(ExecuteCauseAction.Touch);
                            GameObjectMGR.Instance.setTouchObject(true);
                            fSound = true;
                            break;
                            // 拡大・縮小アクション
                        case TouchControl.ActionZoom:
                            // Zoom starts only when no follow-up is running. The status is kept in
                            // touchStatusNum so its trigger can fire after the squash animation.
                            if ( workProcessNumber != -1 )
                                break;
                            workProcessNumber = 0;
                            GameObjectMGR.Instance.setTouchObject(true);
                            touchStatusNum = info.getStatus();
                            fSound = true;
                            break;
                            // スライドアクション
                        case TouchControl.ActionSrideH:
                        case TouchControl.ActionSrideV:
                        case TouchControl.ActionSrideHV:
                            // Slide controls raise the trigger for every status except 3.
                            if ( info.getStatus() != 3 ) {
                                executeActionTrigger((ActionTrigger)(ActionTrigger.SHIT + info.getStatus()));
                            }
                            break;
                            // フリック
                        case TouchControl.ActionMoveH:
                        case TouchControl.ActionMoveV:
                        case TouchControl.ActionMoveHV:
                        case TouchControl.ActionSrideMoveH:
                        case TouchControl.ActionSrideMoveV:
                        case TouchControl.ActionSrideMoveHV:
                            // Flick controls raise the trigger for other statuses. Status 3 starts
                            // a glide if none is running.
                            if ( info.getStatus() != 3 ) {
                                executeActionTrigger((ActionTrigger)(ActionTrigger.SHIT + info.getStatus()));
                            } else {
                                if ( workProcessNumber != -1 )
                                    break;
                                workProcessNumber = 0;
                                // The velocity is flickPower × (10 / screen height) × direction ×
                                // 1.86, and the target is the start plus 0.75 × velocity. Example:
                                // power 540 on a 1080-pixel screen with direction x = 1 gives 9.3,
                                // so the target x is start + 6.975. work[3], [4] and [5] hold the
                                // same values for y.
                                work[0] = info.getFlickPower() * (10.0f / SafeScreen.height)  * info.getFlickVector().x * 1.86f;
                                work[1] = this.transform.position.x;
                                work[2] = this.transform.position.x + (work[0] * 0.75f);
                                work[3] = info.getFlickPower() * (10.0f / SafeScreen.height)  * info.getFlickVector().y * 1.86f;
                                work[4] = this.transform.position.y;
                                work[5] = this.transform.position.y + (work[3] * 0.75f);
                                GameObjectMGR.Instance.setTouchObject(true);
                                fSound = true;
                            }
                            break;
                            // アニメーション制御
                        case TouchControl.ActionAnimation:
                            // Animation needs an idle player. The sequence restarts from entry 0,
                            // and entries outside the player's count are skipped. If the sequence
                            // runs out, workProcessNumber moves to 1, which fires the trigger.
                            if ( workProcessNumber != -1 )
                                break;
                            if ( animationPlayer == null )
                                break;
                            if ( animationPlayer.isPlaying() )
                                break;
                            workProcessNumber = 0;
                            animSequenceCurrent = 0;
                            int n = animSequenceNumber[animSequenceCurrent++];
                            while ( n < 0 || n >= animationPlayer.getCount() ) {
                                if ( animSequenceCurrent >= animSequenceNumber.Length ) {
                                    workProcessNumber++;
                                    break;
                                }
                                n = animSequenceNumber[animSequenceCurrent++];
                            }
                            animationPlayer.play(n);
                            GameObjectMGR.Instance.setTouchObject(true);
                            touchStatusNum = info.getStatus();
                            fSound = true;
                            break;
                            // Animator制御
                        case TouchControl.ActionAnimator:
                            if ( workProcessNumber != -1 )
                                break;
                            if ( animPlayer == null || animSequenceNumber == null || animSequenceNumber.Length == 0 )
                                break;
                            workProcessNumber = 0;
                            // In random mode, animSequenceRandomFlag marks entries already played,
                            // and a random unplayed one is chosen. With a single flag, entry 0 is
                            // always played. The flag index also indexes animSequenceNumber, so
                            // that array needs at least as many entries as there are flags.
                            if ( fAnimRandomSequence ) {
                                // アニメーションランダムシーケンス処理
                                if ( animSequenceRandomFlag.Length == 1 ) {
                                    animPlayer.playSimple(animSequenceNumber[0]);
                                } else {
                                    int cnt = 0;
                                    int[] ac = new int[animSequenceRandomFlag.Length];
                                    for ( int j = 0; j < animSequenceRandomFlag.Length; j++ ) {
                                        if ( !animSequenceRandomFlag[j] ) {
                                            ac[cnt++] = j;
                                        }
                                    }
                                    if ( cnt == 0 ) {
                                        // 実行していないアニメーションがなくなったので再度ランダム処理を始める
                                        for ( int j = 0; j < animSequenceRandomFlag.Length; j++ ) {
                                            animSequenceRandomFlag[j] = false;
                                        }
                                        // When every flag is set, all are cleared and any entry is
                                        // picked. The index is int(Random.value × 1000) modulo the
                                        // count. Example: 0.4567 with 3 entries gives 456 % 3 = 0.
                                        int x = (int)(UnityEngine.Random.value * 1000.0f);
                                        x %= animSequenceRandomFlag.Length;
                                        animSequenceRandomFlag[x] = true;
                                        animPlayer.playSimple(animSequenceNumber[x]);
                                    } else {
                                        int x = (int)(UnityEngine.Random.value * 1000.0f);
                                        x %= cnt;
                                        animSequenceRandomFlag[ac[x]] = true;
                                        animPlayer.playSimple(animSequenceNumber[ac[x]]);
                                    }
                                }
                            } else {
                                // アニメーション通常
                                animSequenceCurrent = 0;
                                // In sequential mode, entry 0 plays now, and the follow-up plays
                                // the rest as the player goes idle.
                                animPlayer.playSimple(animSequenceNumber[animSequenceCurrent++]);
                            }
                            GameObjectMGR.Instance.setTouchObject(true);
                            touchStatusNum = info.getStatus();
                            fSound = true;
                            break;
                        }

                        // Camera control starts, the touch sound plays only for controls that set
                        // fSound, and the loop stops after this slot.
                        startCamCtrl();

                        if ( fSound && touchSoundSource != null ) {
                            touchSoundSource.Play();
                        }

                        break;

                    } else {
                        // An accepted slot whose status was not enabled by touchCheck still raises
                        // its status trigger, unless the status is −1.
                        if ( info.getStatus() != -1 ) {
                            executeActionTrigger((ActionTrigger)(ActionTrigger.SHIT + info.getStatus()));
                        }
                    }
                }

                if ( workProcessNumber != -1 ) {
                    switch ( touchControl ) {
                        // 拡大縮小アクション
                    case TouchControl.ActionZoom:
                        // The zoom squash stores the base scale, shrinks the factor at 2.1 per
                        // second down to 0.7 (about 0.14 s), grows it back to 1, and restores the
                        // exact base scale. Only then does the delayed touch command and trigger
                        // fire.
                        switch ( workProcessNumber ) {
                        case 0:
                            work[0] = transform.localScale.x;
                            work[1] = transform.localScale.y;
                            work[2] = transform.localScale.z;
                            work[3] = 1.0f;
                            workProcessNumber++;
                            break;
                        case 1:
                            work[3] -= 2.1f * Time.deltaTime;
                            Vector3 localScale = new Vector3();
                            localScale.Set(work[0] * work[3], work[1] * work[3], work[2] * work[3]);
                            transform.localScale = localScale;
                            if ( work[3] <= 0.7f ) {
                                work[3] = 0.7f;
                                localScale.Set(work[0] * work[3], work[1] * work[3], work[2] * work[3]);
                                transform.localScale = localScale;
                                workProcessNumber++;
                            }
                            break;
                        case 2:
                            work[3] += 2.1f * Time.deltaTime;
                            Vector3 localScale2 = new Vector3();
                            localScale2.Set(work[0] * work[3], work[1] * work[3], work[2] * work[3]);
                            transform.localScale = localScale2;
                            if ( work[3] >= 1.0f ) {
                                localScale2.Set(work[0], work[1], work[2]);
                                transform.localScale = localScale2;
                                workProcessNumber = -1;
                                setExecuteCommand(ExecuteCauseAction.Touch);
                                executeActionTrigger((ActionTrigger)(ActionTrigger.SHIT + touchStatusNum));
                                touchStatusNum = -1;
                            }
                            break;
                        }
                        break;
                        // フリックアクション
                    case TouchControl.ActionMoveH:
                    case TouchControl.ActionMoveV:
                    case TouchControl.ActionMoveHV:
                    case TouchControl.ActionSrideMoveH:
                    case TouchControl.ActionSrideMoveV:
                    case TouchControl.ActionSrideMoveHV:
                        // Phase 0 picks the axis that decides when the glide slows and stops:
                        // horizontal when work[6] is 0, vertical when it is 1. The choice compares
                        // magnitudes, |work[0]| < |work[3]|. work[7] and work[8] keep the
                        // starting velocity signs.
                        switch ( workProcessNumber ) {
                        case 0:
                            work[6] = 0.0f;
                            if ( Mathf.Abs(work[0]) < Mathf.Abs(work[3]) ) {
                                work[6] = 1.0f;
                            }
                            work[7] = work[0];
                            work[8] = work[3];
                            workProcessNumber++;
                            break;
                        case 1:
                            // A new press (status 5 this frame) cancels the glide.
                            if ( fUpdate ) {
                                workProcessNumber = -1;
                            } else {
                                // The time step is the frame time × 1.225, and five times that on
                                // iOS and Android. The position moves by velocity × step each
                                // frame.
                                float tim = Time.deltaTime * 0.35f * 3.5f;
                                if ( DeviceInfo.Instance.getOSType == OSType.IOS || DeviceInfo.Instance.getOSType == OSType.ANDROID ) {
                                    tim *= 5.0f;
                                }
                                work[1] += work[0] * tim;
                                work[4] += work[3] * tim;
                                Vector3 position = new Vector3();
                                position.Set(work[1], work[4], this.transform.position.z);
                                this.transform.position = position;

                                // The velocities of the current frame are copied to work[26] and
                                // work[27].
                                work[26] = work[0];
                                work[27] = work[3];

                                // After the position on the main axis passes its target in the
                                // direction of the starting velocity, both velocities shrink by
                                // 0.93 per frame. The glide ends once the main-axis speed is at
                                // most 0.06. From 9.3, that takes about 70 frames after passing
                                // the target.
                                if ( work[6] == 0.0f ) { // 左右にうごく
                                    if ( Mathf.Abs(work[0]) > 0.06f ) {
                                        if ( work[7] < 0f ) {
                                            if ( work[1] <= work[2] ) {
                                                work[0] *= 0.93f;
                                                work[3] *= 0.93f;
                                            }
                                        } else {
                                            if ( work[1] >= work[2] ) {
                                                work[0] *= 0.93f;
                                                work[3] *= 0.93f;
                                            }
                                        }
                                    } else {
                                        workProcessNumber = -1;
                                    }
                                } else { // 上下にうごく
                                    if ( Mathf.Abs(work[3]) > 0.06f ) {
                                        if ( work[8] < 0f ) {
                                            if ( work[4] <= work[5] ) {
                                                work[0] *= 0.93f;
                                                work[3] *= 0.93f;
                                            }
                                        } else {
                                            if ( work[4] >= work[5] ) {
                                                work[0] *= 0.93f;
                                                work[3] *= 0.93f;
                                            }
                                        }
                                    } else {
                                        workProcessNumber = -1;
                                    }
                                }
                                break;
                            }
                            break;
                        }
                        break;
                        // アニメーション制御
                    case TouchControl.ActionAnimation:
                        switch ( workProcessNumber ) {
                        case 0:
                            // Each time the legacy player is idle, the next valid entry plays.
                            // After the last one, state 1 fires the deferred trigger and moves on
                            // to 2.
                            if ( animationPlayer == null )
                                break;
                            if ( animationPlayer.isPlaying() )
                                break;
                            if ( animSequenceCurrent >= animSequenceNumber.Length ) {
                                workProcessNumber++;
                            } else {
                                int n2 = animSequenceNumber[animSequenceCurrent++];
                                while ( n2 < 0 || n2 >= animationPlayer.getCount() ) {
                                    if ( animSequenceCurrent >= animSequenceNumber.Length ) {
                                        workProcessNumber++;
                                        break;
                                    }
                                    n2 = animSequenceNumber[animSequenceCurrent++];
                                }
                                animationPlayer.play(n2);
                            }
                            break;
                        case 1:
                            setExecuteCommand(ExecuteCauseAction.Touch);
                            executeActionTrigger((ActionTrigger)(ActionTrigger.SHIT + touchStatusNum));
                            touchStatusNum = -1;
                            workProcessNumber++;
                            break;
                        }
                        break;
                        // Animator制御
                    case TouchControl.ActionAnimator:
                        switch ( workProcessNumber ) {
                        case 0:
                            // Without a player or a sequence, the Animator follow-up goes straight
                            // to the trigger. In random mode, playSimple(0) is called and it
                            // advances at once. In sequential mode, the remaining entries play as
                            // the player goes idle.
                            if ( animPlayer == null || animSequenceNumber == null || animSequenceNumber.Length == 0 ) {
                                workProcessNumber++;
                            } else {
                                if ( !animPlayer.isPlaying() ) {
                                    if ( fAnimRandomSequence ) {
                                        animPlayer.playSimple(0);
                                        workProcessNumber++;
                                    } else {
                                        if ( animSequenceCurrent >= animSequenceNumber.Length ) {
                                            workProcessNumber++;
                                            break;
                                        }
                                        animPlayer.playSimple(animSequenceNumber[animSequenceCurrent++]);
                                    }
                                }
                            }
                            break;
                        // State 1 fires the deferred touch command and trigger, then resets
                        // workProcessNumber to −1 so a new touch can start another sequence.
                        case 1:
                            setExecuteCommand(ExecuteCauseAction.Touch);
                            executeActionTrigger((ActionTrigger)(ActionTrigger.SHIT + touchStatusNum));
                            touchStatusNum = -1;
                            workProcessNumber = -1;
                            break;
                        }
                        break;
                    }
                }

                // camCtrl is updated every frame that touches are polled, once startCamCtrl has
                // created it.
                if ( camCtrl != null ) {
                    camCtrl.update();
                }
            }

            // In a slot, the position the finger moved the icon to is saved for the distance check
            // in state 3, and the icon is held on the slot.
            if ( iconMoveProc == 3 ) {
                iconTouchPosTemp = this.transform.position;
                this.transform.position = iconSettingSlot.transform.position;
            }

            // マルチタッチ
            if ( multiTouch != 0 ) {
                // pressMultiTouchNumber lists this object's touch slots in arrival order, and
                // pressMultiTouchCount is how many are in use. fInputFrame marks a frame in which
                // that set changed.
                bool fInputFrame = false;
                for ( int i = 0; i < InputSystem.TOUCH_EVENT_COUNT; ++i ) {
                    TouchInfo info = InputSystem.Instance.getTouchInfo(i);
                    if ( info == null )
                        continue;
                    // A released slot is removed by shifting later entries down, which keeps the
                    // earlier touches first in the list.
                    if ( !info.isTouch() ) {
                        // 先着からタッチしている物を消していく
                        int releasedSlot = -1;
                        for ( int j = 0; j < pressMultiTouchCount; j++ ) {
                            if ( pressMultiTouchNumber[j] == i ) {
                                releasedSlot = j;
                                break;
                            }
                        }
                        if ( releasedSlot != -1 ) {
                            for ( int j = releasedSlot; j < pressMultiTouchCount - 1; j++ ) {
                                pressMultiTouchNumber[j] = pressMultiTouchNumber[j + 1];
                            }
                            pressMultiTouchCount--;
                            fInputFrame = true;
                        }
                    } else {
                        // Held slots are accepted under the same lock and handle rules as single
                        // touch, and each slot is added once at the end of the list.
                        if ( info.getLockObject() != null && (info.getLockObject()).Equals(gameObject) ) {
                            ;
                        } else {
                            if ( info.getTouchObjectHandle() == null || !(info.getTouchObjectHandle()).Equals(gameObject) ) {
                                continue; // ハンドル保持しているGameObjectと異なる
                            } else {
                                if ( info.isTouch() ) {
                                    // タッチ状態が終了していない場合はハンドル保持する
                                    info.setLockObject(gameObject);
                                } else {
                                    continue;
                                }
                            }
                        }
                        // IDを記録
                        bool fsetflag = false;
                        for ( int j = 0; j < pressMultiTouchCount; j++ ) {
                            if ( pressMultiTouchNumber[j] == i ) {
                                fsetflag = true;
                                break;
                            }
                        }
                        if ( !fsetflag ) {
                            pressMultiTouchNumber[pressMultiTouchCount++] = i;
                            fInputFrame = true;
                        }
                    }
                }

                // ２つタッチされているか調べる
                if ( pressMultiTouchCount >= 2 ) {
                    // When the set of touches changes, a new baseline is captured: the first two
                    // touch positions, the offset from the first touch's world point to the object
                    // and their distance. The scale and angle accumulators are reset to 1 and 0.
                    if ( fInputFrame ) {
                        // 入力フレーム
                        // 情報取得
                        TouchInfo info = InputSystem.Instance.getTouchInfo(pressMultiTouchNumber[0]);
                        if ( info != null )
                            multiTouchPos[0] = info.getTouchPos();
                        Vector3 uiPos = info.getCamera().WorldToScreenPoint(transform.position);
                        Vector3 vp = info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, uiPos.z));
                        multiTouchOffset = transform.position - vp;
                        info = InputSystem.Instance.getTouchInfo(pressMultiTouchNumber[1]);
                        if ( info != null )
                            multiTouchPos[1] = info.getTouchPos();
                        float astg = multiTouchPos[0].x - multiTouchPos[1].x;
                        float bstg = multiTouchPos[0].y - multiTouchPos[1].y;
                        multiTouchLen = Mathf.Sqrt(astg * astg + bstg * bstg);
                        multiTouchStartScale = 1.0f;
                        multiTouchStartAngle = 0.0f;
                    } else {
                        // タッチ入力処理
                        Vector2 p0 = new Vector2();
                        Vector2 p1 = new Vector2();
                        // p1 is the first touch and p0 the second. After the two lookups, info
                        // refers to the first touch, whose camera and position are used as the
                        // pivot below.
                        TouchInfo info = InputSystem.Instance.getTouchInfo(pressMultiTouchNumber[1]);
                        if ( info != null )
                            p0 = info.getTouchPos();
                        info = InputSystem.Instance.getTouchInfo(pressMultiTouchNumber[0]);
                        if ( info != null )
                            p1 = info.getTouchPos();

                        float ax = p1.x - p0.x;
                        float bx = p1.y - p0.y;

                        float len = Mathf.Sqrt(ax * ax + bx * bx);
                        // スケールを求める
                        if ( ( multiTouch & (int)MultiTouchControll.SCALE ) != 0 ) { // マルチタッチでスケールあり
                            // Scaling is incremental because the baseline distance is updated
                            // every frame. Example: from 200 to 220 pixels, the scale is
                            // multiplied by 1.1. multiTouchStartScale builds up the total since
                            // the baseline.
                            float nowrate = len / multiTouchLen;
                            if ( multiTouchScaleX && multiTouchScaleY ) {
                                gameObject.transform.localScale *= nowrate;
                            } else if ( multiTouchScaleX ) {
                                Vector3 vvv = gameObject.transform.localScale;
                                vvv.x *= nowrate;
                                gameObject.transform.localScale = vvv;
                            } else if ( multiTouchScaleY ) {
                                Vector3 vvv = gameObject.transform.localScale;
                                vvv.y *= nowrate;
                                gameObject.transform.localScale = vvv;
                            }
                            multiTouchStartScale *= nowrate;
                            // 支点補正
                            if ( multiTouchFulcrumCompensation && ( multiTouch & (int)MultiTouchControll.ROT ) == 0 ) {
                                // Without rotation, fulcrum compensation places the object at the
                                // first touch plus the baseline offset times the total scale. The
                                // single-touch offset is then refreshed to match.
                                Vector3 uiPos = info.getCamera().WorldToScreenPoint(transform.position);
                                Vector3 vvv = info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, uiPos.z));
                                transform.position = vvv + multiTouchOffset * multiTouchStartScale;
                                touchCamPos = info.getCamera().WorldToScreenPoint(transform.position);
                                touchOffset = transform.position - info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, touchCamPos.z));
                            }
                        }

                        // 回転を求める
                        if ( ( multiTouch & (int)MultiTouchControll.ROT ) != 0 ) { // マルチタッチで回転あり
                            // t0 is the previous first-to-second vector and t1 the current one.
                            // The angle between them comes from the arccosine of their dot
                            // product.
                            Vector3 t0 = Vector3.zero;
                            Vector3 t1 = Vector3.zero;
                            t0.x = multiTouchPos[1].x - multiTouchPos[0].x;
                            t0.y = multiTouchPos[1].y - multiTouchPos[0].y;
                            t1.x = p0.x - p1.x;
                            t1.y = p0.y - p1.y;
                            t0.Normalize();
                            t1.Normalize();
                            float cdeg = acosDegree(Vector3.Dot(t0, t1));
                            Vector3 hor = Vector3.Cross(t0, t1);
                            Vector3 normal = hor;
                            // The cross product lies along screen z. It is turned into world space
                            // by the camera's local rotation, then into the object's local space,
                            // so the rotation is applied around the camera's view axis.
                            normal = Matrix4x4.TRS(Vector3.zero, info.getCamera().transform.localRotation, Vector3.one).MultiplyVector(normal);
                            normal = Matrix4x4.TRS(Vector3.zero, gameObject.transform.localRotation, Vector3.one).inverse.MultiplyVector(normal);
                            gameObject.transform.localRotation *= Quaternion.AngleAxis(cdeg, normal);
                            // The sign of hor.z gives the turn direction for the running angle,
                            // which is wrapped into 0..360.
                            if ( hor.z < 0.0f )
                                cdeg = -cdeg;
                            // 支点補正
                            if ( multiTouchFulcrumCompensation ) {
                                Vector3 uiPos = info.getCamera().WorldToScreenPoint(transform.position);
                                Vector3 vvv = info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, uiPos.z));
                                Vector3 mv = multiTouchOffset * multiTouchStartScale;
                                // hor has only a z component here, so setting z to 1 gives the
                                // camera's forward axis after rotation. The scaled offset is
                                // rotated by the total angle about that axis, and the object is
                                // placed relative to the first touch.
                                hor.z = 1.0f;
                                hor = Matrix4x4.TRS(Vector3.zero, info.getCamera().transform.localRotation, Vector3.one).MultiplyVector(hor);
                                multiTouchStartAngle += cdeg;
                                if ( multiTouchStartAngle < 0.0f )
                                    multiTouchStartAngle += 360.0f;
                                if ( multiTouchStartAngle > 360.0f )
                                    multiTouchStartAngle -= 360.0f;
                                Quaternion qua = Quaternion.AngleAxis(multiTouchStartAngle, hor);
                                mv = Matrix4x4.TRS(Vector3.zero, qua, Vector3.one).MultiplyVector(mv);
                                transform.position = vvv + mv;
                                touchCamPos = info.getCamera().WorldToScreenPoint(transform.position);
                                touchOffset = transform.position - info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, touchCamPos.z));
                            }
                        }
                        // The current positions become the reference for the next frame.
                        multiTouchPos[0] = p1;
                        multiTouchPos[1] = p0;
                        multiTouchLen = len;
                    }
                } else if ( pressMultiTouchCountBak != pressMultiTouchCount ) { // マルチタッチ解除
                    // When the touches drop from several to exactly one, single-touch sliding
                    // takes over from the remaining touch. Its offset is re-captured, and
                    // pressTouchNumber is set so the object does not jump.
                    if ( pressMultiTouchCount == 1 && pressMultiTouchCountBak > 1 ) {
                        TouchInfo info = InputSystem.Instance.getTouchInfo(pressMultiTouchNumber[0]);
                        touchCamPos = info.getCamera().WorldToScreenPoint(transform.position);
                        touchOffset = transform.position - info.getCamera().ScreenToWorldPoint(new Vector3(info.getStatusPos().x, info.getStatusPos().y, touchCamPos.z));
                        pressTouchGameObj = info.getTouchObjectHandle();
                        pressTouchNumber = pressMultiTouchNumber[0];
                    }
                }
                // The count is remembered so that next frame can detect the drop back to a single
                // touch.
                pressMultiTouchCountBak = pressMultiTouchCount;
            }
        }

    }
}
