/*
 * Part of OtherObjectActionCore. It converts a cosine to degrees and runs the configured
 * executeCommand when the matching trigger fires: loading objects, ending objects, changing scenes
 * with or without a fade, disposing targets, or quitting. It also starts a zoom touch action and
 * defines MessageCommand, a reusable record of one queued command's parameters. setExecuteCommand
 * reads this object's configured fields (trigger, command, three target slots, scene name, fade
 * settings) and hands the work to the MainSystemCore and GameObjectMGR singletons. MessageCommand
 * is meant to be reset with initialize and then filled by setParam.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriveRel
{
		public partial class OtherObjectActionCore : MonoBehaviour
		{

	        /// <summary>
	        /// Inputs outside [-1, 1] return 0 instead of NaN, the same result as val = 1.
	        /// Mathf.Acos gives radians, and dividing by Deg2Rad (π/180) turns them into degrees.
	        /// For example, val 0 gives (π/2)/(π/180) = 90.
	        /// </summary>
	        public static float acosDegree(float val) {
	            if (val < -1.0f || val > 1.0f) {
	                return 0.0f;
	            }
	            return Mathf.Acos(val) / Mathf.Deg2Rad;
	        }

	        /// <summary>
	        /// Does nothing unless the trigger passed in equals the configured executeCauseAction.
	        /// Most branches also skip when the trigger is the object's own disposal, so that
	        /// disposing does not change scenes, quit or end other objects.
	        /// </summary>
	        private void setExecuteCommand(ExecuteCauseAction cause) {
	            if (executeCauseAction != cause) {
	                return;
	            }

	            switch (executeCommand) {

	                case ExecuteCommand.ObjectCall:
	                    // Passes all three slots, including empty ones, together with this
	                    // GameObject as the requester.
	                    MainSystemCore.Instance.setLoadingObject(new GameObject[] { executeObject1, executeObject2, executeObject3 }, gameObject);
	                    break;

	                case ExecuteCommand.ObjectChanges:
	                    {
	                        if (cause == ExecuteCauseAction.ObjectDispose) {
	                            break;
	                        }
	                        // With all three slots empty there is nothing to hand to end, so the
	                        // command does nothing.
	                        if (executeObject1 == null && executeObject2 == null && executeObject3 == null) {
	                            break;
	                        }
	                        end(new GameObject[] { executeObject1, executeObject2, executeObject3 });
	                    }
	                    break;

	                case ExecuteCommand.ObjectChangesWithParents:
	                    {
	                        if (cause == ExecuteCauseAction.ObjectDispose) {
	                            break;
	                        }
	                        if (executeObject1 == null && executeObject2 == null && executeObject3 == null) {
	                            break;
	                        }
	                        // When this object has a parent, the parent's registered core is
	                        // looked up through GameObjectMGR and ended with the targets instead
	                        // of this object. If that lookup yields null, nothing is ended.
	                        // Without a parent, this object ends itself.
	                        if (transform.parent != null && transform.parent.gameObject != null) {
	                            int parentIndex = GameObjectMGR.Instance.hasGameObject(transform.parent.gameObject, GameObjectKind.None);
	                            OtherObjectActionCore parentCore = (OtherObjectActionCore)GameObjectMGR.Instance.getObjectHandle(parentIndex, false);
	                            if (parentCore != null) {
	                                parentCore.end(new GameObject[] { executeObject1, executeObject2, executeObject3 });
	                            }
	                        } else {
	                            end(new GameObject[] { executeObject1, executeObject2, executeObject3 });
	                        }
	                    }
	                    break;

	                case ExecuteCommand.SceneChangeWithFade:
	                case ExecuteCommand.SceneChange:
	                    {
	                        if (cause == ExecuteCauseAction.ObjectDispose) {
	                            break;
	                        }
	                        // A plain SceneChange cancels any running fade and switches scene at
	                        // once, even if the name is empty. The fade variant acts only when the
	                        // name is non-empty: it sets speed and colour, starts a fade-out and
	                        // records the scene name with MainSystemCore.
	                        if (executeCommand == ExecuteCommand.SceneChange) {
	                            MainSystemCore.Instance.setFadeCancel(true);
	                            MainSystemCore.Instance.sceneChange(executeSceneName);
	                        } else if (executeSceneName != null && executeSceneName.Length > 0) {
	                            MainSystemCore.Instance.setFadeSpeed(fadeSpeed);
	                            MainSystemCore.Instance.setFadeColor(fadeColor);
	                            MainSystemCore.Instance.startFade(FadeMode.Out);
	                            MainSystemCore.Instance.setFadeSceneChangeName(executeSceneName);
	                        }
	                    }
	                    break;

	                case ExecuteCommand.ObjectDispose:
	                    {
	                        // With no targets, the command disposes this object through end(). It
	                        // skips that when the trigger is already ObjectDispose, so end() is
	                        // not called again on an object that is being disposed.
	                        if (executeObject1 == null && executeObject2 == null && executeObject3 == null) {
	                            if (cause == ExecuteCauseAction.ObjectDispose) {
	                                break;
	                            }
	                            end();
	                        } else {
	                            GameObject[] targets = new GameObject[] { executeObject1, executeObject2, executeObject3 };
	                            for (int i = 0; i < 3; i++) {
	                                if (targets[i] == null) {
	                                    continue;
	                                }
	                                // The registered name is resolved from the object's name, and
	                                // the raw name is used when the lookup returns null or empty.
	                                string objName = GameObjectMGR.Instance.getGameObjectName(targets[i].name);
	                                if (objName == null || objName.Length == 0) {
	                                    objName = targets[i].name;
	                                }
	                                int index = GameObjectMGR.Instance.hasGameObject(objName, GameObjectKind.None);
	                                OtherObjectActionCore core = (OtherObjectActionCore)GameObjectMGR.Instance.getObjectHandle(index, false);
	                                // A target with a registered core is removed from the manager
	                                // and then ended through its own end(). Otherwise an absolute
	                                // lookup finds a plain GameObject, which is destroyed if it is
	                                // found.
	                                if (core != null) {
	                                    GameObjectMGR.Instance.removeGameObject(index);
	                                    core.end();
	                                } else {
	                                    index = GameObjectMGR.Instance.hasGameObjectAbsolute(objName, GameObjectKind.None);
	                                    GameObject target = GameObjectMGR.Instance.getGameObject(index, false);
	                                    if (target != null) {
	                                        Destroy(target);
	                                    }
	                                }
	                            }
	                        }
	                    }
	                    break;

	                case ExecuteCommand.AppQuit:
	                    {
	                        if (cause == ExecuteCauseAction.ObjectDispose) {
	                            break;
	                        }
	                        // The fade is set up the same way as for the faded scene change, then
	                        // MainSystemCore is flagged to quit instead of loading a scene.
	                        MainSystemCore.Instance.setFadeSpeed(fadeSpeed);
	                        MainSystemCore.Instance.setFadeColor(fadeColor);
	                        MainSystemCore.Instance.startFade(FadeMode.Out);
	                        MainSystemCore.Instance.setFadeQuit(true);
	                    }
	                    break;

	                // SignIn and SignOut are accepted but do nothing in this method.
	                case ExecuteCommand.SignIn:
	                    break;

	                case ExecuteCommand.SignOut:
	                    break;
	            }
	        }

	        /// <summary>
	        /// touchCheck is a bitmask in which only bits 1 and 32 matter here. The action starts
	        /// only under ActionZoom and only while workProcessNumber is -1, so a running action is
	        /// never restarted. If both bits are set, the later check wins: touchCheck 33 gives
	        /// touchStatusNum 5.
	        /// </summary>
	        public void playZoomAction() {
	            if ((touchCheck & 1) != 0 || (touchCheck & 32) != 0) {
	                if (touchControl == TouchControl.ActionZoom) {
	                    if (workProcessNumber != -1) {
	                        return;
	                    }
	                    workProcessNumber = 0;
	                    GameObjectMGR.Instance.setTouchObject(true);
	                    if ((touchCheck & 1) != 0) {
	                        touchStatusNum = 0;
	                    }
	                    if ((touchCheck & 32) != 0) {
	                        touchStatusNum = 5;
	                    }
	                    if (touchSoundSource != null) {
	                        touchSoundSource.Play();
	                    }
	                }
	            }
	        }

	        private partial class MessageCommand {

	            /// <summary>
	            /// -1 means no command. setParam assigns command only when its inputs pass the
	            /// checks, so call initialize first so that a rejected command leaves -1 rather
	            /// than the previous command.
	            /// </summary>
	            public int command = -1;
	            public GameObject targetObj;
	            public Vector3 vec = Vector3.zero;
	            public Color color = Color.white;
	            public float time = 0.0f;
	            public int layer =0;
	            public float range =0.0f;
	            /// <summary>
	            /// Fixed at 15 slots. Neither initialize nor setParam touches it.
	            /// </summary>
	            public float[] param = new float[15] ;
	            public int processNum = 0;

	            GameObject obj;
	            public OtherObjectActionCore procObj;

	            Dictionary<string,object> extensionParam;
	            GameObject uiCamObj;
	            GameObject camObj;
				GameObject nguiCamObj;
				OtherObjectAction ooaLocal;

	            public MessageCommand() {
	            
	            }

	            /// <summary>
	            /// Links this command to the core it acts on. initialize leaves this link in place,
	            /// so a reused command keeps its owner.
	            /// </summary>
	            public void setProcessObject(OtherObjectActionCore obj) {
	                procObj = obj;
	            }
	            
	            /// <summary>
	            /// Resets the basic fields only. extensionParam, param, procObj and the cached
	            /// camera and action references keep their values.
	            /// </summary>
	            public void initialize() {
	                command = -1;
	                targetObj = null;
	                vec = Vector3.zero;
	                color = Color.white;
	                time = 0;
	                layer = 0;
	                range = 0.0f;
	                obj = null;
	                processNum = 0;
	            }
	            
	            
	            /// <summary>
	            /// vec must hold at least 3 floats and color at least 4. processNum is reset and
	            /// extParam is stored even when the command is rejected or its number is unknown.
	            /// An unknown number changes nothing else.
	            /// </summary>
	            public void setParam(int command, GameObject obj, float[] vec, float[] color,float time, int layer,float range,Dictionary<string,object> extParam ) {

	                processNum = 0;
	                extensionParam = extParam;
	                
	                switch (command) {

	                    // Only vec is required here. obj may be null.
	                    case 1:
	                        {
	                            if (vec == null) {
	                                return;
	                            }
	                            this.command = command;
	                            this.targetObj = obj;
	                            this.vec = new Vector3(vec[0],vec[1],vec[2]);
	                            this.time = time;
	                        }
	                        break;



	                    // Needs both a target object and a vector. A missing one rejects the whole
	                    // command.
	                    case 8:
	                    case 9:
	                    case 10:
	                    case 11:
						case 38:
	                        {
	                            if (vec == null || obj == null)
	                            {
	                                return;
	                            }
	                            this.command = command;
	                            this.targetObj = obj;
	                            this.vec = new Vector3(vec[0],vec[1],vec[2]);
	                            this.time = time;
	                        }
	                        break;



	                    // The four floats become r, g, b, a. For example, {1, 0, 0, 0.5} is
	                    // half-transparent red.
	                    case 12:
	                    case 13:
						case 28:
	                        {
	                            if (color == null || obj == null)
	                            {
	                                return;
	                            }
	                            this.command = command;
	                            this.targetObj = obj;
	                            this.color = new Color(color[0],color[1],color[2],color[3]);
	                            this.time = time;
	                        }
	                        break;


						// Same requirements and stored fields as commands 8–11 and 38.
						case 14:
	                        {
	                            if (vec == null || obj == null)
	                            {
	                                return;
	                            }
	                            this.command = command;
	                            this.targetObj = obj;
	                            this.vec = new Vector3(vec[0],vec[1],vec[2]);
	                            this.time = time;
	                        }
	                        break;



	                    // Needs no vector or colour, and obj may be null. vec and color keep
	                    // whatever values they held before.
	                    case 3:
	                        {
	                            this.command = command;
	                            this.targetObj = obj;
	                            this.time = time;
	                        }
	                        break;

	                    // Stores only the command and target. time keeps its previous value.
	                    case 25:
	                        this.command = command;
	                        this.targetObj = obj;
	                        break;

	                    // Unlike the other vector cases, vec is read without a null check, so
	                    // callers must pass a three-element array. This is the only case that
	                    // stores layer and range.
	                    case 24:
	                        {
	                            this.command = command;
	                            this.targetObj = obj;
	                            this.vec = new Vector3(vec[0],vec[1],vec[2]);
	                            this.layer = layer;
	                            this.range = range;
	                            this.time = time;
	                        }
	                        break;
	                }
	            }
	        }
		}

}
