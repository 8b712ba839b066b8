/*
 * Drives the camera object held by MainCameraMGR through one of five motions chosen by
 * CameraControlType. Move pans it, Zoom orbits or dollies it toward a center, Roll turns it,
 * Initialize returns it to the first recorded pose and Tailing follows an object. A caller creates
 * an instance with createInstance, configures it through the setters, calls setActive(true) and
 * then calls update once per frame. update runs a two-step state machine in processNumber: step 0
 * captures the start and step 1 advances the motion by deltaTime until it ends and clears fActive.
 * Instances can coexist because animated motions claim MainCameraMGR's position and/or rotation
 * owner slot while they run, and yield when another instance holds it. Finished motions write
 * their end pose as MainCameraMGR's base position or rotation, which later motions measure
 * progress from, while area and roll bounds are measured from its first position and rotation.
 */
using UnityEngine;

namespace BriveRel
{
	/// <summary>メインカメラの動きの制御</summary>
	public class CameraControl
	{
		/// <summary>
		/// Object handed to createInstance; update does nothing while it is null and getObject
		/// returns it, but every motion moves MainCameraMGR's camera object, not this one.
		/// </summary>
		private GameObject			gameObject;
		/// <summary>
		/// Fixed at creation; picks which branch of update runs.
		/// </summary>
		private CameraControlType	type;
		/// <summary>
		/// update runs only while this is set; each branch clears it when its motion finishes or is
		/// abandoned.
		/// </summary>
		private bool				fActive;
		/// <summary>
		/// Zoom centers on this object when it is set; Tailing fills it by looking up tailingObject
		/// in GameObjectMGR; finished Move motions clear it.
		/// </summary>
		private GameObject			targetObject;
		/// <summary>
		/// When set, Move offsets are rotated by the camera's local rotation so screen X/Y become
		/// camera right/up, and Move also yields to another owner of the rotation slot.
		/// </summary>
		private bool				scrPublic;
		/// <summary>
		/// Zoom mode switch: set keeps the camera's rotation and orbits its position until the
		/// center is straight ahead; clear keeps the camera on its line to the center and turns it
		/// to face the center.
		/// </summary>
		private bool				anglePublic;
		/// <summary>
		/// 0 means the next update captures the start of the motion, 1 means each update advances
		/// it; setActive resets it to 0.
		/// </summary>
		private int					processNumber;
		/// <summary>
		/// Total turn in degrees for Zoom and Tailing, measured once in step 0; workAngle2 is the
		/// part already applied.
		/// </summary>
		private float				workAngle;
		private float				workAngle2;
		/// <summary>
		/// World axis the Zoom and Tailing turn runs about, from the cross product taken in step 0.
		/// </summary>
		private Vector3				workAxis;
		/// <summary>
		/// Start distance to the center; camLength2 is the current distance and camLengthAdd the
		/// signed change owed at the start, e.g. 10 units away with camDistance 3.5 gives -6.5.
		/// </summary>
		private float				camLength;
		private float				camLength2;
		private float				camLengthAdd;
		/// <summary>
		/// Unit direction from the center to the camera, which step 1 rotates by workAngle2 (except
		/// Zoom with anglePublic clear, where it stays on the starting line) and scales by
		/// camLength2.
		/// </summary>
		private Vector3				camBase;
		/// <summary>
		/// Stored and returned only; the bit flags update tests live in touchAction, checked
		/// against CameraControlTouchAction.Double and DragRun.
		/// </summary>
		private int					touchTarget;
		private int					touchAction;
		/// <summary>
		/// Chooses how two-finger Move and Roll read the finger: off follows the drag sample by
		/// sample, on treats the offset from the first touch as a stick deflection that sets a
		/// speed.
		/// </summary>
		private bool				sridePad;
		/// <summary>
		/// While set, update returns at once; Initialize sets it when it reaches the first pose, so
		/// setStop(false) is needed before this instance moves again.
		/// </summary>
		private bool				fStop;
		/// <summary>
		/// Object Tailing follows; its GameObjectMGR entry, not the object itself, becomes
		/// targetObject.
		/// </summary>
		private GameObject			tailingObject;
		/// <summary>
		/// When set, Tailing jumps straight to the follow position in step 0 instead of animating
		/// there.
		/// </summary>
		private bool				fTailingObjectPosPublic;
		/// <summary>
		/// When set together with a non-zero tailingObjectDirectional, Tailing first yaws the
		/// camera toward the target's facing.
		/// </summary>
		private bool				fTailingObjectAngPublic;
		/// <summary>
		/// Stored and returned only.
		/// </summary>
		private int					touchCount;
		/// <summary>
		/// With DragRun present in touchAction, selects the flick paths of Move and Roll, which
		/// take their travel from the touch's flick vector.
		/// </summary>
		private bool				flickDependence;
		/// <summary>
		/// Only the low two bits matter: 1 keeps horizontal motion only and 2 keeps vertical motion
		/// only; 0 and 3 allow both.
		/// </summary>
		private int					flickDirection;
		/// <summary>
		/// Above 0, motions slow down near their end; 1 minus this value, at least 0.1, is the
		/// fraction of the travel after which the speed factor starts to fall.
		/// </summary>
		private float				flickAttenuation;
		/// <summary>
		/// Several roles: in flick Move it scales the unit flick vector into a distance, in
		/// slide-pad Move it is the finger offset counted as full deflection, and in Tailing it is
		/// the follow distance.
		/// </summary>
		private float				flickMoveDistance;
		/// <summary>
		/// Roll counterpart of flickMoveDistance for flick scaling and slide-pad deflection.
		/// </summary>
		private float				flickRollDistance;
		/// <summary>
		/// When set, Zoom keeps the camera's height at MainCameraMGR's base position height.
		/// </summary>
		private bool				publicPosY;
		/// <summary>
		/// Touch source polled by the two-finger and flick paths; when it is null those paths end
		/// the motion.
		/// </summary>
		private TouchInfo			touch;
		/// <summary>
		/// Meaning depends on the mode: Move offset to travel, Zoom world point to center on when
		/// targetObject is null, Roll Euler change with x as pitch and y as yaw, Initialize offset
		/// back to the first position.
		/// </summary>
		private Vector3				changeParam	= new Vector3(0.0f,0.0f,0.0f);
		/// <summary>
		/// Initialize only: Euler change back to MainCameraMGR's first rotation.
		/// </summary>
		private Vector3				changeParam2	= new Vector3(0.0f,0.0f,0.0f);
		/// <summary>
		/// Rate multiplier on deltaTime; with setSpeed's default it is the reciprocal of the
		/// motion's duration in seconds.
		/// </summary>
		private float				speed		= 1.0f;
		/// <summary>
		/// Distance Zoom ends at from its center.
		/// </summary>
		private float				camDistance	= 3.5f;
		/// <summary>
		/// Zoom with anglePublic clear: rotation captured in step 0, onto which the growing turn is
		/// applied each frame, so each frame's rotation is computed from the start rather than
		/// added to the last frame's.
		/// </summary>
		private UnityEngine.Quaternion	camQuat		= new UnityEngine.Quaternion();
		/// <summary>追尾位置補正値</summary>
		private Vector3				tailingVec = new Vector3(0.0f,0.0f,0.0f);
		/// <summary>追尾オブジェクトの方向</summary>
		private Vector3				tailingObjectDirectional = new Vector3(0.0f,0.0f,0.0f);
		/// <summary>フリック開始位置</summary>
		private float				touchPosX = -1.0f;
		/// <summary>
		/// With touchPosX, -1 on both marks that no start sample is stored yet; the first
		/// two-finger update only records the finger and moves nothing.
		/// </summary>
		private float				touchPosY = -1.0f;
		/// <summary>Drag取得情報</summary>
		private int					fDrag = -1;
		/// <summary>フリック係数</summary>
		private float				flickCoefficient = 1.0f;
		/// <summary>
		/// Speed factor of the running motion, reset to 1 in step 0 and lowered by the attenuation
		/// logic; reaching 0 ends the motion.
		/// </summary>
		private float				flickCurrentAttenuation = 1.0f;
		/// <summary>位置リミッター情報</summary>
		private Vector3				maximunLimit = new Vector3(0.0f,0.0f,0.0f);
		/// <summary>
		/// Move area bounds, compared against the camera's offset from MainCameraMGR's first
		/// position after the rotation built in update; an axis whose max equals its min is not
		/// limited.
		/// </summary>
		private Vector3				minimunLimit = new Vector3(0.0f,0.0f,0.0f);
		/// <summary>
		/// Enables the Move area bounds.
		/// </summary>
		private bool				areaLimit;
		/// <summary>向きリミッター情報</summary>
		private Vector3				rollMaximunLimit = new Vector3(0.0f,0.0f,0.0f);
		/// <summary>
		/// Roll bounds on the Euler offset from MainCameraMGR's first rotation; an axis whose max
		/// equals its min is not limited.
		/// </summary>
		private Vector3				rollMinimunLimit = new Vector3(0.0f,0.0f,0.0f);
		/// <summary>
		/// Enables the Roll bounds.
		/// </summary>
		private bool				rollLimit;
		/// <summary>カメラコントロールの動作スピードを固定させる</summary>
		private bool				timeFixedControlSpeed = true;

		/// <summary>画像をスライドさせるオプションの設定</summary>
		public void setSridePad(bool flag)
		{
			sridePad = flag;
		}
		public bool getSridePad()
		{
			return sridePad;
		}
		/// <summary>停止しているかどうか</summary>
		public bool isStop()
		{
			return fStop;
		}
		/// <summary>停止の設定・解除</summary>
		public void setStop(bool flag)
		{
			fStop = flag;
		}
		/// <summary>追尾するオブジェクトの設定</summary>
		public void setTailingObject(GameObject obj)
		{
			tailingObject = obj;
		}
		/// <summary>追尾位置の補正値</summary>
		public void setTailingVector(Vector3 vec)
		{
			tailingVec = vec;
		}
		/// <summary>追尾位置をオブジェクトと公開させるかどうか</summary>
		public void setTailingObjectPosPublic(bool flag)
		{
			fTailingObjectPosPublic = flag;
		}
		public bool isTailingObjectPosPublic()
		{
			return fTailingObjectPosPublic;
		}
		/// <summary>追尾向きをオブジェクトと公開させるかどうか</summary>
		public void setTailingObjectAngPublic(bool flag)
		{
			fTailingObjectAngPublic = flag;
		}
		public bool isTailingObjectAngPublic()
		{
			return fTailingObjectAngPublic;
		}
		/// <summary>追尾オブジェクトの方向</summary>
		public void setTailingObjectDirectional(Vector3 vec)
		{
			tailingObjectDirectional = vec;
		}
		/// <summary>フリックの開始位置をクリアーする</summary>
		public void clearTouchPos()
		{
			// Call before a new two-finger gesture so the next update takes a fresh start sample;
			// otherwise the delta is measured from the last finger position of the previous
			// gesture.
			touchPosX = -1.0f;
			touchPosY = -1.0f;
		}
		/// <summary>Dragの取得情報を設定する</summary>
		public void setDragInfo(int num)
		{
			fDrag = num;
		}
		/// <summary>Dragの取得情報を取得する</summary>
		public int getDragInfo()
		{
			return fDrag;
		}
		/// <summary>取得タッチ数</summary>
		public void setTouchCount(int val)
		{
			touchCount = val;
		}
		public int getTouchCount()
		{
			return touchCount;
		}
		/// <summary>フリックdependence設定</summary>
		public void setDependence(bool flag)
		{
			flickDependence = flag;
		}
		/// <summary>回転スワイプ距離を設定する(0で指位置同期)</summary>
		public void setRollDistance(float val)
		{
			flickRollDistance = val;
		}
		/// <summary>移動スワイプ距離を設定する(0で指位置同期)</summary>
		public void setMoveDistance(float val)
		{
			flickMoveDistance = val;
		}
		/// <summary>フリックの方向設定</summary>
		public void setDirection(int flag)
		{
			flickDirection = flag;
		}
		/// <summary>フリック係数を設定する</summary>
		public void setCoefficient(float val)
		{
			flickCoefficient = val;
		}
		/// <summary>フリックの減衰係数</summary>
		public void setAttenuation(float val)
		{
			flickAttenuation = val;
		}
		/// <summary>移動可能領域のリミット(カメラの視点で行う。移動時のみ)</summary>
		public void setAreaLimit(bool flag)
		{
			areaLimit = flag;
		}
		/// <summary>移動可能領域の最大値</summary>
		public void setMaximunLimit(Vector3 vec)
		{
			maximunLimit = vec;
		}
		/// <summary>移動可能領域の最小値</summary>
		public void setMinimunLimit(Vector3 vec)
		{
			minimunLimit = vec;
		}
		/// <summary>角度可能領域のリミット</summary>
		public void setRollLimit(bool flag)
		{
			rollLimit = flag;
		}
		/// <summary>角度可能領域の最大値</summary>
		public void setRollMaximunLimit(Vector3 vec)
		{
			rollMaximunLimit = vec;
		}
		/// <summary>角度可能領域の最小値</summary>
		public void setRollMinimunLimit(Vector3 vec)
		{
			rollMinimunLimit = vec;
		}
		/// <summary>タイムフィックスコントロールスピードフラグ</summary>
		public void setTimeFixedControlSpeed(bool flag)
		{
			timeFixedControlSpeed = flag;
		}
		/// <summary>現在のY軸位置を常に継承</summary>
		public void setPublicPositionY(bool flag)
		{
			publicPosY = flag;
		}
		/// <summary>タッチ情報の受け渡し</summary>
		public void setTouchInfo(TouchInfo touch)
		{
			this.touch = touch;
		}
		/* 初期化 */
		private bool initialize(GameObject obj, CameraControlType type = CameraControlType.Move)
		{
			if (obj == null)
			{
				// A null object yields no usable instance; createInstance turns this into a null
				// return.
				return false;
			}
			gameObject = obj;
			this.type = type;

			// A new instance is idle with no target until setActive(true).
			fActive = false;
			targetObject = null;

			return true;
		}
		/* インスタンスを作成する */
		public static CameraControl createInstance(GameObject obj, CameraControlType type)
		{
			// Instances come from here so a null object gives null rather than an instance that
			// update would ignore.
			CameraControl work = new CameraControl();
			if (work.initialize(obj, type) == false)
			{
				return null;
			}
			return work;
		}
		/* ゲームオブジェクトを返す */
		public GameObject getObject()
		{
			return gameObject;
		}
		public CameraControlType getCameraControlType()
		{
			return type;
		}
		/* ターゲットゲームオブジェクトを返す */
		public GameObject getTargetObject()
		{
			return targetObject;
		}
		/* ターゲットゲームオブジェクト */
		public void setTargetObject(GameObject obj)
		{
			targetObject = obj;
		}
		/* 移動する距離と向きを設定する */
		public void setChangeParam(Vector3 vec)
		{
			changeParam = vec;
		}
		/* 動くスピードを設定する */
		public void setSpeed(float spd, bool fFixed = true)
		{
			// Non-positive values fall back to 1. With fFixed, spd is a duration: spd 2 gives
			// speed 0.5, so a motion stepping total*deltaTime*speed takes 2 seconds; otherwise spd
			// is used directly as the multiplier.
			if (spd <= 0.0f)
			{
				spd = 1.0f;
			}
			if (fFixed)
			{
				speed = 1.0f / spd;
			} else {
				speed = spd;
			}
		}
		/* 動くか・動くのを止めるか */
		public void setActive(bool flag)
		{
			// Resetting processNumber makes the next update recapture the start, so calling this
			// mid-motion restarts it from the current pose.
			fActive = flag;
			processNumber = 0;
		}
		/* 動いているか */
		public bool getActive()
		{
			return fActive;
		}
		/* 画面サイズ座標で動かす */
		public void setScreenPublic(bool flag)
		{
			scrPublic = flag;
		}
		/* カメラの向きも動かす */
		public void setAnglePublic(bool flag)
		{
			anglePublic = flag;
		}
		/* カメラターゲット距離 */
		public void setDistance(float val)
		{
			// Used only by Zoom as its end distance.
			camDistance = val;
		}
		/* acosの角度を求める */
		public static float acosDegree(float val)
		{
			// Arguments outside [-1, 1] yield 0 instead of NaN; inside, the arc cosine is
			// converted to degrees, e.g. 0.5 gives 60.
			if (val < -1.0f || val > 1.0f)
			{
				return 0.0f;
			}
			return Mathf.Acos(val) / (Mathf.PI / 180.0f);
		}

		/* タッチしたかどうか */
		public void setTouchAction(int act)
		{
			touchAction = act;
		}
		/* タッチしたかどうか */
		public int getTouchAction()
		{
			return touchAction;
		}
		/* タッチしたかどうか */
		public void setTouchTarget(int target)
		{
			touchTarget = target;
		}
		/* タッチしたかどうか */
		public int getTouchTarget()
		{
			return touchTarget;
		}
		/* カメラコントロールタイプを返す */
		public CameraControlType getControlType()
		{
			return type;
		}
		/* 減衰倍率取得 */
		private float getAttnMagni(float attn)
		{
			// Gain applied to the attenuation step, piecewise linear in the attenuation setting
			// and continuous at every joint: 2 up to 0.5, then 2.1 at 0.6, 2.45 at 0.7, 3.25 at
			// 0.8 and 5.56 from 0.9 on. For 0.75: (0.05*10*0.8)+2.45 = 2.85.
			if (attn <= 0.5f)
			{
				return 2.0f;
			}
			float work = 0.0f;
			if (attn <= 0.6f)
			{
				work = ((attn - 0.5f) * 10.0f * (0.1f)) + 2.0f;
				return work;
			}
			if (attn <= 0.7f)
			{
				work = ((attn - 0.6f) * 10.0f * (0.35f)) + 2.1f;
				return work;
			}
			if (attn <= 0.8f)
			{
				work = ((attn - 0.7f) * 10.0f * (0.8f)) + 2.45f;
				return work;
			}
			if (attn <= 0.9f)
			{
				work = ((attn - 0.8f) * 10.0f * (2.31f)) + 3.25f;
				return work;
			}
			return 5.56f;
		}

		/* 動くかどうか */
		public bool isActive()
		{
			return fActive;
		}

		/* < 定期実行 > */
		public void update()
		{
			// 無効
			if (gameObject == null || fActive == false || fStop == true || MainCameraMGR.Instance == null || MainCameraMGR.Instance.getObject() == null)
			{
				// Nothing runs while detached, inactive, stopped or without a main camera;
				// processNumber is left as it is, so a stopped motion resumes where it was once
				// setStop(false) is called.
				return;
			}

			// Move has three paths: the two-finger drag applies one step per activation, the flick
			// path derives its travel from the flick, and the last path glides by the changeParam
			// given through setChangeParam.
			if (type == CameraControlType.Move)
			{
				// 動きに2点指が絡む場合は本ルーチンは行わない
				if ((touchAction & (int)CameraControlTouchAction.Double) == (int)CameraControlTouchAction.Double)
				{
					// The two-finger path yields to any other instance that owns the position
					// slot, and with scrPublic the rotation slot too, but never claims either
					// itself.
					if (MainCameraMGR.Instance.isMainCamCtrlPos() != null && MainCameraMGR.Instance.isMainCamCtrlPos() != this)
					{
						fActive = false;
						processNumber = 0;
						return;
					}
					if (scrPublic == true && MainCameraMGR.Instance.isMainCamCtrlRot() != null && MainCameraMGR.Instance.isMainCamCtrlRot() != this)
					{
						fActive = false;
						processNumber = 0;
						return;
					}
					if (touch == null)
					{
						fActive = false;
						processNumber = 0;
					} else {
						// The first activation of a gesture only records the finger; movement
						// starts on the next one.
						if (touchPosX == -1.0f && touchPosY == -1.0f)
						{
							touchPosX = touch.getStatusPos().x;
							touchPosY = touch.getStatusPos().y;
						} else {
							float moveValX;
							float moveValY;
							if (sridePad == false)
							{
								// Drag mode: the finger's movement since the last sample,
								// converted from SafeScreen pixels to UI camera projection units
								// and scaled by flickCoefficient; e.g. 100 px across a 1000 px
								// width with projection width 10 and coefficient 1 gives 1.
								moveValX =   ((touch.getStatusPos().x - touchPosX) / UnityEngine.SafeScreen.width ) * UICameraMGR.Instance.getProjectionSizeWidth() * flickCoefficient;
								moveValY =   ((touch.getStatusPos().y - touchPosY) / UnityEngine.SafeScreen.height) * UICameraMGR.Instance.getProjectionSizeHeight() * flickCoefficient;
								// Advancing the stored sample makes each activation apply only the
								// new part of the drag.
								touchPosX = touch.getStatusPos().x;
								touchPosY = touch.getStatusPos().y;
								// Negated so the camera moves against the finger and the scene
								// appears to follow it.
								moveValX = -moveValX;
								moveValY = -moveValY;
							} else {
								// フレーム落ち発生時は移動させない
								if (UnityEngine.Time.deltaTime > 0.070f)
								{
									fActive = false;
									processNumber = 0;
									return;
								}
								// Slide-pad mode: the offset from the first touch, which is not
								// advanced here, in projection units; the two negations on Y
								// cancel, so neither axis ends up negated.
								moveValX =  ((touch.getStatusPos().x - touchPosX) / UnityEngine.SafeScreen.width ) * UICameraMGR.Instance.getProjectionSizeWidth();
								moveValY = -(((touch.getStatusPos().y - touchPosY) / UnityEngine.SafeScreen.height) * UICameraMGR.Instance.getProjectionSizeHeight());
								moveValY = -moveValY;
								// Divided by flickMoveDistance and clamped to ±1 as a deflection,
								// e.g. an offset of 0.5 with a distance of 2 gives 0.25.
								moveValY = moveValY / flickMoveDistance;
								if (Mathf.Abs(moveValY) > 1.0f)
									moveValY = moveValY / Mathf.Abs(moveValY);
								moveValX = moveValX / flickMoveDistance;
								if (Mathf.Abs(moveValX) > 1.0f)
									moveValX = moveValX / Mathf.Abs(moveValX);
								// Deflections under 0.15 count as none; if both vanish the motion
								// ends.
								if (Mathf.Abs(moveValY) < 0.15f)
									moveValY = 0.0f;
								if (Mathf.Abs(moveValX) < 0.15f)
									moveValX = 0.0f;
								if (moveValY == 0.0f && moveValX == 0.0f)
								{
									fActive = false;
									processNumber = 0;
									return;
								}
								// The deflection becomes a per-frame step: times flickCoefficient
								// and deltaTime.
								moveValY = (moveValY * flickCoefficient) * UnityEngine.Time.deltaTime;
								moveValX = (moveValX * flickCoefficient) * UnityEngine.Time.deltaTime;
							}
							// Direction mask 1 drops vertical motion, 2 drops horizontal; a step
							// left empty ends the motion.
							if ((flickDirection & 0x0003) == 1)
							{
								moveValY = 0.0f;
							}
							if ((flickDirection & 0x0003) == 2)
							{
								moveValX = 0.0f;
							}
							if (moveValY == 0.0f && moveValX == 0.0f)
							{
								fActive = false;
								processNumber = 0;
								return;
							}
							Vector3 work = new Vector3(moveValX, moveValY, 0.0f);
							// Screen-aligned offsets are turned into world space through the
							// camera's rotation.
							if (scrPublic == true)
							{
								Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								work = matrix.MultiplyVector(work);
							}
							Vector3 pos = MainCameraMGR.Instance.getObject().transform.position + work;
							// エリアリミット処理
							if (areaLimit)
							{
								// The area test builds a rotation from the angle taking the
								// camera's forward onto world +Z and the angle taking its up onto
								// world +Y, applies it to the new position's offset from the first
								// position, and rejects the whole step if X or Y leaves its
								// bounds; Z is not tested here, and reaching Y's maximum exactly
								// also rejects.
								Matrix4x4 matrix;
								Vector3 forward;
								Vector3 world;
								float rotationAngle;
								Vector3 rotationAxis;
								// forwardを補正してworldに向ける回転を求める
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								forward   = matrix.MultiplyVector(new Vector3(0.0f,0.0f,1.0f));
								world     = new Vector3(0.0f,0.0f,1.0f);
								rotationAngle = acosDegree(Vector3.Dot(forward, world));
								rotationAxis  = Vector3.Cross(forward, world);
								UnityEngine.Quaternion adjust = UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
								// upを補正してworldに向ける回転を求める
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								forward   = matrix.MultiplyVector(new Vector3(0.0f,1.0f,0.0f));
								world     = new Vector3(0.0f,1.0f,0.0f);
								rotationAngle = acosDegree(Vector3.Dot(forward, world));
								rotationAxis  = Vector3.Cross(forward, world);
								adjust *= UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
								// posを補正して合産する
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, adjust, UnityEngine.Vector3.one);
								Vector3 targetPos = matrix.MultiplyVector(pos - MainCameraMGR.Instance.getFirstPosition());
								if (maximunLimit.x - minimunLimit.x != 0.0f)
								{
									if (minimunLimit.x > targetPos.x)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
									if (maximunLimit.x < targetPos.x)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
								}
								if (maximunLimit.y - minimunLimit.y != 0.0f)
								{
									if (minimunLimit.y > targetPos.y)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
									if (maximunLimit.y <= targetPos.y)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
								}
							}
							// The base position follows every accepted step, so later glides
							// measure from here.
							MainCameraMGR.Instance.setBasePosition(pos);
							MainCameraMGR.Instance.getObject().transform.position = pos;
						}
						// This path deactivates after every activation, so the caller has to
						// reactivate it for each new sample.
						fActive = false;
						processNumber = 0;
					}
					return;
				}
				// フリックで行う場合
				if (flickDependence == true && (touchAction & (int)CameraControlTouchAction.DragRun) == (int)CameraControlTouchAction.DragRun)
				{
					// Flick step 0 turns the flick into a travel vector without moving the camera.
					if (processNumber == 0)
					{
						if (touch == null)
						{
							fActive = false;
							processNumber = 0;
						} else {
							float val1 = 0.0f;
							float val2 = 0.0f;
							// With flickMoveDistance set, the flick direction is scaled to that
							// fixed length and its power is ignored; otherwise the flick vector
							// times its power is converted from pixels to projection units.
							if (flickMoveDistance > 0.0f)
							{
								val1 = touch.getFlickVector().x * flickMoveDistance;
								val2 = touch.getFlickVector().y * flickMoveDistance;
							} else {
								val1 = ((touch.getFlickVector().x * touch.getFlickPower()) / UnityEngine.SafeScreen.width ) * UICameraMGR.Instance.getProjectionSizeWidth();
								val2 = ((touch.getFlickVector().y * touch.getFlickPower()) / UnityEngine.SafeScreen.height) * UICameraMGR.Instance.getProjectionSizeHeight();
							}
							// Negated like the drag mode and scaled by flickCoefficient.
							changeParam.Set(-val1 * flickCoefficient, -val2 * flickCoefficient, 0.0f);
							// Under mask 1 a flick whose vertical part is at least 0.5 is rejected
							// outright, otherwise its vertical travel is dropped; mask 2 does the
							// same for the horizontal part.
							if ((flickDirection & 0x0003) == 1)
							{
								if (Mathf.Abs(touch.getFlickVector().y) >= 0.5f)
								{
									fActive = false;
									processNumber = 0;
									return;
								}
								changeParam.y = 0.0f;
							} else
							if ((flickDirection & 0x0003) == 2)
							{
								if (Mathf.Abs(touch.getFlickVector().x) >= 0.5f)
								{
									fActive = false;
									processNumber = 0;
									return;
								}
								changeParam.x = 0.0f;
							}
							// エリアリミット処理
							if (areaLimit)
							{
								// Look-ahead area check: tests the position after 7% of the travel
								// and zeroes each axis that would already leave the bounds, so a
								// flick pointing out of the area on both axes ends in step 1
								// without moving.
								Vector3 workParam1 = new Vector3(changeParam.x, changeParam.y, 0.0f);
								if (scrPublic == true)
								{
									Matrix4x4 workParam2 = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
									workParam1 = workParam2.MultiplyVector(workParam1);
								}
								workParam1 = workParam1 * 0.07f;
								Vector3 pos = MainCameraMGR.Instance.getObject().transform.position + workParam1;

								Matrix4x4 matrix;
								Vector3 forward;
								Vector3 world;
								float rotationAngle;
								Vector3 rotationAxis;
								// forwardを補正してworldに向ける回転を求める
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								forward   = matrix.MultiplyVector(new Vector3(0.0f,0.0f,1.0f));
								world     = new Vector3(0.0f,0.0f,1.0f);
								rotationAngle = acosDegree(Vector3.Dot(forward, world));
								rotationAxis  = Vector3.Cross(forward, world);
								UnityEngine.Quaternion adjust = UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
								// upを補正してworldに向ける回転を求める
								matrix    = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								forward   = matrix.MultiplyVector(new Vector3(0.0f,1.0f,0.0f));
								world     = new Vector3(0.0f,1.0f,0.0f);
								rotationAngle = acosDegree(Vector3.Dot(forward, world));
								rotationAxis  = Vector3.Cross(forward, world);
								adjust *= UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
								// posを補正して合産する
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, adjust, UnityEngine.Vector3.one);
								Vector3 targetPos = matrix.MultiplyVector(pos - MainCameraMGR.Instance.getFirstPosition());
								if (maximunLimit.x - minimunLimit.x != 0.0f)
								{
									if (minimunLimit.x > targetPos.x)
									{
										changeParam.x = 0.0f;
									}
									if (maximunLimit.x < targetPos.x)
									{
										changeParam.x = 0.0f;
									}
								}
								if (maximunLimit.y - minimunLimit.y != 0.0f)
								{
									if (minimunLimit.y > targetPos.y)
									{
										changeParam.y = 0.0f;
									}
									if (maximunLimit.y <= targetPos.y)
									{
										changeParam.y = 0.0f;
									}
								}
							}
							// Starts at full speed; z is forced to 0 so the travel stays in the
							// screen plane.
							flickCurrentAttenuation = 1.0f;
							changeParam.z = 0.0f;
							processNumber += 1;
						}
					} else
					if (processNumber == 1)
					{
						// Step 1 gives up if nothing is left to travel or another instance owns
						// the position slot, or with scrPublic the rotation slot.
						if ((changeParam.x == 0.0f && changeParam.y == 0.0f && changeParam.z == 0.0f) || (MainCameraMGR.Instance.isMainCamCtrlPos() != null && MainCameraMGR.Instance.isMainCamCtrlPos() != this))
						{
							fActive = false;
							processNumber = 0;
						} else if (scrPublic == true && MainCameraMGR.Instance.isMainCamCtrlRot() != null && MainCameraMGR.Instance.isMainCamCtrlRot() != this)
						{
							fActive = false;
							processNumber = 0;
						}
						else
						{
							// The world travel is recomputed from changeParam each frame, so a
							// camera that turns mid-glide also turns the glide.
							Vector3 param = changeParam;
							if (scrPublic)
							{
								Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								param = matrix.MultiplyVector(param);
							}
							Vector3 pos = MainCameraMGR.Instance.getObject().transform.position;
							// Each frame adds travel*deltaTime*speed*attenuation, so without
							// attenuation the full travel takes 1/speed seconds.
							pos.Set(pos.x + (param.x * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.y + (param.y * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.z + (param.z * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
							// Displacement so far, measured from the base position stored when the
							// previous motion ended.
							Vector3 workPos = pos - MainCameraMGR.Instance.getBasePosition();
							int work = 0;
							if (flickAttenuation > 0.0f)
							{
								// len/work1 is the fraction of the travel covered; rotation keeps
								// length, so the world displacement and the unrotated changeParam
								// compare consistently. For flickAttenuation 0.8 slowing starts
								// after 20% and removes 0.2*3.25 = 0.65 of the speed factor per
								// second at speed 1.
								float len = Mathf.Sqrt((workPos.x * workPos.x) + (workPos.y * workPos.y) + (workPos.z * workPos.z));
								float work1 = Mathf.Sqrt((changeParam.x * changeParam.x) + (changeParam.y * changeParam.y) + (changeParam.z * changeParam.z));
								float attn = 1.0f - flickAttenuation;
								if (attn < 0.1f)
								{
									attn = 0.10f;
								}
								if ((len / work1) >= attn)
								{
									flickCurrentAttenuation -= (attn * UnityEngine.Time.deltaTime * speed) * getAttnMagni(flickAttenuation);
									if (flickCurrentAttenuation < 0.0f)
									{
										flickCurrentAttenuation = 0.0f;
										work = 7;
									}
								}
							}
							// Same rotated frame as the look-ahead, but a position beyond a bound
							// is clamped to it on all three axes and the motion is marked
							// finished; the clamped offset is mapped back through the camera's
							// rotation and added to the first position.
							if (areaLimit)
							{
								Matrix4x4 matrix;
								Vector3 forward;
								Vector3 world;
								float rotationAngle;
								Vector3 rotationAxis;
								// forwardを補正してworldに向ける回転を求める
								matrix   = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								forward   = matrix.MultiplyVector(new Vector3(0.0f,0.0f,1.0f));
								world     = new Vector3(0.0f,0.0f,1.0f);
								rotationAngle = acosDegree(Vector3.Dot(forward, world));
								rotationAxis  = Vector3.Cross(forward, world);
								UnityEngine.Quaternion adjust = UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
								// upを補正してworldに向ける回転を求める
								matrix   = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								forward   = matrix.MultiplyVector(new Vector3(0.0f,1.0f,0.0f));
								world     = new Vector3(0.0f,1.0f,0.0f);
								rotationAngle = acosDegree(Vector3.Dot(forward, world));
								rotationAxis  = Vector3.Cross(forward, world);
								adjust *= UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
								// posを補正して合産する
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, adjust, UnityEngine.Vector3.one);
								Vector3 targetPos = matrix.MultiplyVector(pos - MainCameraMGR.Instance.getFirstPosition());
								if (maximunLimit.x - minimunLimit.x != 0.0f)
								{
									if (minimunLimit.x >= targetPos.x)
									{
										targetPos.x = minimunLimit.x;
										work = 7;
									}
									if (maximunLimit.x <= targetPos.x)
									{
										targetPos.x = maximunLimit.x;
										work = 7;
									}
								}
								if (maximunLimit.y - minimunLimit.y != 0.0f)
								{
									if (minimunLimit.y >= targetPos.y)
									{
										targetPos.y = minimunLimit.y;
										work = 7;
									}
									if (maximunLimit.y <= targetPos.y)
									{
										targetPos.y = maximunLimit.y;
										work = 7;
									}
								}
								if (maximunLimit.z - minimunLimit.z != 0.0f)
								{
									if (minimunLimit.z >= targetPos.z)
									{
										targetPos.z = minimunLimit.z;
										work = 7;
									}
									if (maximunLimit.z <= targetPos.z)
									{
										targetPos.z = maximunLimit.z;
										work = 7;
									}
								}
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								pos = matrix.MultiplyVector(targetPos);
								pos += MainCameraMGR.Instance.getFirstPosition();
							}
							// Per-axis completion bits 1, 2 and 4: once the displacement on an
							// axis reaches its travel, that axis snaps to base plus travel; an
							// axis with no travel is done at once. A value already at 7 stays 7.
							if (param.x != 0.0f)
							{
							if (UnityEngine.Mathf.Abs(workPos.x) >= UnityEngine.Mathf.Abs(param.x))
							{
								pos.x = MainCameraMGR.Instance.getBasePosition().x + param.x;
								work |= 1;
							}
							} else {
								work |= 1;
							}
							if (param.y != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.y) >= UnityEngine.Mathf.Abs(param.y))
								{
									pos.y = MainCameraMGR.Instance.getBasePosition().y + param.y;
									work |= 2;
								}
							} else {
								work |= 2;
							}
							if (param.z != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.z) >= UnityEngine.Mathf.Abs(param.z))
								{
									pos.z = MainCameraMGR.Instance.getBasePosition().z + param.z;
									work |= 4;
								}
							} else {
								work |= 4;
							}
							// The slots are claimed on every frame so other instances keep
							// yielding; on completion they are released, the final position
							// becomes the new base and targetObject is cleared.
							MainCameraMGR.Instance.setMainCamCtrlPos(this);
							if (scrPublic == true)
							{
								MainCameraMGR.Instance.setMainCamCtrlRot(this);
							}
							if (work == 7 || flickCurrentAttenuation == 0.0f)
							{
								MainCameraMGR.Instance.setMainCamCtrlPos(null);
								if (scrPublic == true)
								{
									MainCameraMGR.Instance.setMainCamCtrlRot(null);
								}
								MainCameraMGR.Instance.setBasePosition(pos);
								targetObject = null;
								processNumber = 0;
								fActive = false;
							}
							// The position is written on the finishing frame too.
							MainCameraMGR.Instance.getObject().transform.position = pos;
						}
					}
					return;
				} else {
					// Programmatic glide with travel from setChangeParam. Step 0 only runs the 7%
					// look-ahead, and only when some DragRun bit is set and areaLimit is on.
					if (processNumber == 0)
					{
						if ((touchAction & (int)CameraControlTouchAction.DragRun) != 0 && areaLimit == true)
						{
							Vector3 workParam1 = new Vector3(changeParam.x, changeParam.y, 0.0f);
							if (scrPublic == true)
							{
								Matrix4x4 workParam2 = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								workParam1 = workParam2.MultiplyVector(workParam1);
							}
							workParam1 = workParam1 * 0.07f;
							Vector3 pos = MainCameraMGR.Instance.getObject().transform.position + workParam1;

							Matrix4x4 matrix;
							Vector3 forward;
							Vector3 world;
							float rotationAngle;
							Vector3 rotationAxis;
							// forwardを補正してworldに向ける回転を求める
							matrix    = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
							forward   = matrix.MultiplyVector(new Vector3(0.0f,0.0f,1.0f));
							world     = new Vector3(0.0f,0.0f,1.0f);
							rotationAngle = acosDegree(Vector3.Dot(forward, world));
							rotationAxis  = Vector3.Cross(forward, world);
							UnityEngine.Quaternion adjust = UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
							// upを補正してworldに向ける回転を求める
							matrix    = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
							forward   = matrix.MultiplyVector(new Vector3(0.0f,1.0f,0.0f));
							world     = new Vector3(0.0f,1.0f,0.0f);
							rotationAngle = acosDegree(Vector3.Dot(forward, world));
							rotationAxis  = Vector3.Cross(forward, world);
							adjust *= UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
							// posを補正して合産する
							matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, adjust, UnityEngine.Vector3.one);
							Vector3 targetPos = matrix.MultiplyVector(pos - MainCameraMGR.Instance.getFirstPosition());
							if (maximunLimit.x - minimunLimit.x != 0.0f)
							{
								if (minimunLimit.x > targetPos.x)
								{
									changeParam.x = 0.0f;
								}
								if (maximunLimit.x < targetPos.x)
								{
									changeParam.x = 0.0f;
								}
							}
							if (maximunLimit.y - minimunLimit.y != 0.0f)
							{
								if (minimunLimit.y > targetPos.y)
								{
									changeParam.y = 0.0f;
								}
								if (maximunLimit.y <= targetPos.y)
								{
									changeParam.y = 0.0f;
								}
							}
						}
						flickCurrentAttenuation = 1.0f;
						processNumber += 1;
					} else
					if (processNumber == 1)
					{
						// Unlike the flick path, abandoning here and finishing below leave
						// processNumber at 1; setActive resets it before the next run.
						if ((changeParam.x == 0.0f && changeParam.y == 0.0f && changeParam.z == 0.0f) || (MainCameraMGR.Instance.isMainCamCtrlPos() != null && MainCameraMGR.Instance.isMainCamCtrlPos() != this))
						{
							fActive = false;
						} else if (scrPublic == true && MainCameraMGR.Instance.isMainCamCtrlRot() != null && MainCameraMGR.Instance.isMainCamCtrlRot() != this)
						{
							fActive = false;
						}
						else
						{
							// Same stepping, attenuation, clamping and completion as the flick
							// path's step 1.
							Vector3 param = changeParam;
							if (scrPublic)
							{
								Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								param = matrix.MultiplyVector(param);
							}
							Vector3 pos = MainCameraMGR.Instance.getObject().transform.position;
							pos.Set(pos.x + (param.x * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.y + (param.y * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.z + (param.z * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
							Vector3 workPos = pos - MainCameraMGR.Instance.getBasePosition();
							int work = 0;
							if (flickAttenuation > 0.0f)
							{
								float len = Mathf.Sqrt((workPos.x * workPos.x) + (workPos.y * workPos.y) + (workPos.z * workPos.z));
								float work1 = Mathf.Sqrt((changeParam.x * changeParam.x) + (changeParam.y * changeParam.y) + (changeParam.z * changeParam.z));
								float attn = 1.0f - flickAttenuation;
								if (attn < 0.1f)
								{
									attn = 0.10f;
								}
								if ((len / work1) >= attn)
								{
									flickCurrentAttenuation -= (attn * UnityEngine.Time.deltaTime * speed) * getAttnMagni(flickAttenuation);
									if (flickCurrentAttenuation < 0.0f)
									{
										flickCurrentAttenuation = 0.0f;
										work = 7;
									}
								}
							}
							if (areaLimit)
							{
								Matrix4x4 matrix;
								Vector3 forward;
								Vector3 world;
								float rotationAngle;
								Vector3 rotationAxis;
								// forwardを補正してworldに向ける回転を求める
								matrix   = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								forward   = matrix.MultiplyVector(new Vector3(0.0f,0.0f,1.0f));
								world     = new Vector3(0.0f,0.0f,1.0f);
								rotationAngle = acosDegree(Vector3.Dot(forward, world));
								rotationAxis  = Vector3.Cross(forward, world);
								UnityEngine.Quaternion adjust = UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
								// upを補正してworldに向ける回転を求める
								matrix   = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								forward   = matrix.MultiplyVector(new Vector3(0.0f,1.0f,0.0f));
								world     = new Vector3(0.0f,1.0f,0.0f);
								rotationAngle = acosDegree(Vector3.Dot(forward, world));
								rotationAxis  = Vector3.Cross(forward, world);
								adjust *= UnityEngine.Quaternion.AngleAxis(rotationAngle, rotationAxis);
								// posを補正して合産する
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, adjust, UnityEngine.Vector3.one);
								Vector3 targetPos = matrix.MultiplyVector(pos - MainCameraMGR.Instance.getFirstPosition());
								if (maximunLimit.x - minimunLimit.x != 0.0f)
								{
									if (minimunLimit.x >= targetPos.x)
									{
										targetPos.x = minimunLimit.x;
										work = 7;
									}
									if (maximunLimit.x <= targetPos.x)
									{
										targetPos.x = maximunLimit.x;
										work = 7;
									}
								}
								if (maximunLimit.y - minimunLimit.y != 0.0f)
								{
									if (minimunLimit.y >= targetPos.y)
									{
										targetPos.y = minimunLimit.y;
										work = 7;
									}
									if (maximunLimit.y <= targetPos.y)
									{
										targetPos.y = maximunLimit.y;
										work = 7;
									}
								}
								if (maximunLimit.z - minimunLimit.z != 0.0f)
								{
									if (minimunLimit.z >= targetPos.z)
									{
										targetPos.z = minimunLimit.z;
										work = 7;
									}
									if (maximunLimit.z <= targetPos.z)
									{
										targetPos.z = maximunLimit.z;
										work = 7;
									}
								}
								matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
								pos = matrix.MultiplyVector(targetPos);
								pos += MainCameraMGR.Instance.getFirstPosition();
							}
							if (param.x != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.x) >= UnityEngine.Mathf.Abs(param.x))
								{
									pos.x = MainCameraMGR.Instance.getBasePosition().x + param.x;
									work |= 1;
								}
							} else {
								work |= 1;
							}
							if (param.y != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.y) >= UnityEngine.Mathf.Abs(param.y))
								{
									pos.y = MainCameraMGR.Instance.getBasePosition().y + param.y;
									work |= 2;
								}
							} else {
								work |= 2;
							}
							if (param.z != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.z) >= UnityEngine.Mathf.Abs(param.z))
								{
									pos.z = MainCameraMGR.Instance.getBasePosition().z + param.z;
									work |= 4;
								}
							} else {
								work |= 4;
							}
							MainCameraMGR.Instance.setMainCamCtrlPos(this);
							if (scrPublic == true)
							{
								MainCameraMGR.Instance.setMainCamCtrlRot(this);
							}
							if (work == 7)
							{
								MainCameraMGR.Instance.setMainCamCtrlPos(null);
								if (scrPublic == true)
								{
									MainCameraMGR.Instance.setMainCamCtrlRot(null);
								}
								MainCameraMGR.Instance.setBasePosition(pos);
								targetObject = null;
								fActive = false;
							}
							MainCameraMGR.Instance.getObject().transform.position = pos;
						}
					}
				}
				return;
			}
			// ターゲットを指定してズーム
			if (type == CameraControlType.Zoom)
			{
				// Zoom needs a center, either targetObject or a non-zero changeParam used as a
				// world point, and both owner slots free of other instances.
				if (((targetObject == null && changeParam.x == 0.0f && changeParam.y == 0.0f && changeParam.z == 0.0f)) || MainCameraMGR.Instance.isMainCamCtrlPos() != null && MainCameraMGR.Instance.isMainCamCtrlPos() != this || MainCameraMGR.Instance.isMainCamCtrlRot() != null && MainCameraMGR.Instance.isMainCamCtrlRot() != this)
				{
					fActive = false;
					return;
				}
				if (targetObject != null)
				{
					// Step 0 measures the turn and the distance change; both owner slots are
					// claimed for the whole motion.
					if (processNumber == 0)
					{
						Vector3 vec;
						// ターゲットはプレイヤー
						if (anglePublic)
						{
							// カメラの向いている方向から求める
							vec = new Vector3(0.0f, 0.0f, -1.0f);
							// anglePublic set: the turn takes the center-to-camera direction onto
							// the camera's backward axis, so at the end the center lies straight
							// ahead while the rotation is untouched.
							Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
							vec = matrix.MultiplyVector(vec);
							camBase = MainCameraMGR.Instance.getObject().transform.position - targetObject.transform.position;
						} else {
							// カメラの向いている方向を考慮せずにここで指定する
							camQuat = MainCameraMGR.Instance.getObject().transform.localRotation;
							// anglePublic clear: the turn takes the camera's forward onto the
							// camera-to-center direction, and the starting rotation is kept in
							// camQuat.
							vec     = new Vector3(0.0f, 0.0f, 1.0f);
							Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
							vec = matrix.MultiplyVector(vec);
							camBase = targetObject.transform.position - MainCameraMGR.Instance.getObject().transform.position;
						}
						// E.g. a target 10 units away with camDistance 3.5 gives camLengthAdd
						// -6.5, so the camera closes in.
						camLength  = Mathf.Sqrt((camBase.x * camBase.x) + (camBase.y * camBase.y) + (camBase.z * camBase.z));
						camLengthAdd = camDistance - camLength;
						camLength2 = camLength;
						camBase.Normalize();
						if (anglePublic == false)
						{
							// camBase is then reset to the center-to-camera direction and never
							// rotated, so the camera slides along that line while turning.
							workAngle = acosDegree(Vector3.Dot(vec, camBase));
							workAxis  = Vector3.Cross(vec, camBase);
							camBase   = MainCameraMGR.Instance.getObject().transform.position - targetObject.transform.position;
							camBase.Normalize();
						} else {
							workAngle = acosDegree(Vector3.Dot(camBase, vec));
							workAxis  = Vector3.Cross(camBase, vec);
						}
						workAngle2 = 0.0f;
						MainCameraMGR.Instance.setMainCamCtrlPos(this);
						MainCameraMGR.Instance.setMainCamCtrlRot(this);
						flickCurrentAttenuation = 1.0f;
						processNumber += 1;
					} else
					if (processNumber == 1)
					{
						Vector3 pos = camBase;
						int work = 0;
						if (timeFixedControlSpeed)
						{
							// Time-fixed: the angle and distance each advance by their full amount
							// times deltaTime*speed*attenuation, finishing together in 1/speed
							// seconds. Otherwise the angle grows by deltaTime*speed degrees and
							// the distance by the same fraction of workAngle.
							workAngle2 = workAngle2 + (workAngle * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation);
						} else {
							workAngle2 = workAngle2 + (UnityEngine.Time.deltaTime * speed);
						}
						// Bit 1 marks the turn complete; with a zero workAngle in time-fixed mode
						// it is set on the first frame.
						if (workAngle2 >= workAngle)
						{
							workAngle2 = workAngle;
							work |= 1;
						}
						if (timeFixedControlSpeed)
						{
							camLength2 = camLength2 + (camLengthAdd * (UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
						} else {
							camLength2 = camLength2 + (camLengthAdd * ((UnityEngine.Time.deltaTime * speed)/workAngle));
						}
						// Slowing is keyed to the fraction of the turn done, with an extra 0.9
						// gain; reaching 0 forces completion of both parts.
						if (flickAttenuation > 0.0f)
						{
							float attn = 1.0f - flickAttenuation;
							if (attn < 0.1f)
							{
								attn = 0.10f;
							}
							if ((workAngle2 / workAngle) >= attn)
							{
								flickCurrentAttenuation -= (attn * UnityEngine.Time.deltaTime * speed) * getAttnMagni(flickAttenuation) * 0.9f;
								if (flickCurrentAttenuation < 0.0f)
								{
									flickCurrentAttenuation = 0.0f;
									work = 3;
								}
							}
						}
						if (anglePublic == false)
						{
							// キャラクター目線方向を固定にする場合のみ処理
							UnityEngine.Quaternion angle = UnityEngine.Quaternion.AngleAxis(workAngle2, workAxis);
							MainCameraMGR.Instance.getObject().transform.localRotation = angle * camQuat;
						}
						// The clamp direction follows the sign of camLengthAdd; when it is 0 the
						// else test holds at once and the distance counts as done.
						if (camLengthAdd > 0.0f)
						{
							if (camLength2 >= camDistance)
							{
								camLength2 = camDistance;
								work |= 2;
							}
						} else {
							if (camLength2 <= camDistance)
							{
								camLength2 = camDistance;
								work |= 2;
							}
						}
						if (anglePublic)
						{
							// anglePublic set: the center-to-camera direction itself is rotated,
							// so the camera orbits the center.
							Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, UnityEngine.Quaternion.AngleAxis(workAngle2, workAxis), UnityEngine.Vector3.one);
							pos = matrix.MultiplyVector(pos);
						}
						// Camera = center + direction*current distance.
						pos *= camLength2;
						pos += targetObject.transform.position;
						if (publicPosY)
						{
							pos.y = MainCameraMGR.Instance.getBasePosition().y;
						}
						MainCameraMGR.Instance.getObject().transform.position = pos;
						// Ends only when both the turn (bit 1) and the distance (bit 2) are done;
						// the end pose becomes the base and both slots are released.
						if (work == 3)
						{
						MainCameraMGR.Instance.setBasePosition(pos);
						MainCameraMGR.Instance.setBaseRotation(MainCameraMGR.Instance.getObject().transform.localEulerAngles);
						MainCameraMGR.Instance.setMainCamCtrlPos(null);
						MainCameraMGR.Instance.setMainCamCtrlRot(null);
						fActive = false;
						processNumber = 0;
						}
					}
				} else {
					// Group form: the same steps with changeParam as the center.
					if (processNumber == 0)
					{
						Vector3 vec;
						// ターゲットはグループ
						if (anglePublic)
						{
							// カメラの向いている方向から求める
							vec = new Vector3(0.0f, 0.0f, -1.0f);
							Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
							vec = matrix.MultiplyVector(vec);
							camBase = MainCameraMGR.Instance.getObject().transform.position - changeParam;
						} else {
							camQuat = MainCameraMGR.Instance.getObject().transform.localRotation;
							vec     = new Vector3(0.0f, 0.0f, 1.0f);
							Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
							vec = matrix.MultiplyVector(vec);
							camBase = changeParam - MainCameraMGR.Instance.getObject().transform.position;
						}
						camLength  = Mathf.Sqrt((camBase.x * camBase.x) + (camBase.y * camBase.y) + (camBase.z * camBase.z));
						camLengthAdd = camDistance - camLength;
						camLength2 = camLength;
						camBase.Normalize();
						if (anglePublic == false)
						{
							workAngle = acosDegree(Vector3.Dot(vec, camBase));
							workAxis  = Vector3.Cross(vec, camBase);
							camBase   = MainCameraMGR.Instance.getObject().transform.position - changeParam;
							camBase.Normalize();
						} else {
							workAngle = acosDegree(Vector3.Dot(camBase, vec));
							workAxis  = Vector3.Cross(camBase, vec);
						}
						workAngle2 = 0.0f;
						MainCameraMGR.Instance.setMainCamCtrlPos(this);
						MainCameraMGR.Instance.setMainCamCtrlRot(this);
						flickCurrentAttenuation = 1.0f;
						processNumber += 1;
					} else
					if (processNumber == 1)
					{
						Vector3 pos = camBase;
						int work = 0;
						if (timeFixedControlSpeed)
						{
							workAngle2 = workAngle2 + (workAngle * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation);
						} else {
							workAngle2 = workAngle2 + (UnityEngine.Time.deltaTime * speed);
						}
						if (workAngle2 >= workAngle)
						{
							workAngle2 = workAngle;
							work |= 1;
						}
						if (timeFixedControlSpeed)
						{
							camLength2 = camLength2 + (camLengthAdd * (UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
						} else {
							camLength2 = camLength2 + (camLengthAdd * ((UnityEngine.Time.deltaTime * speed)/workAngle));
						}
						if (flickAttenuation > 0.0f)
						{
							float attn = 1.0f - flickAttenuation;
							if (attn < 0.1f)
							{
								attn = 0.10f;
							}
							if ((workAngle2 / workAngle) >= attn)
							{
								flickCurrentAttenuation -= (attn * UnityEngine.Time.deltaTime * speed) * getAttnMagni(flickAttenuation) * 0.9f;
								if (flickCurrentAttenuation < 0.0f)
								{
									flickCurrentAttenuation = 0.0f;
									work = 3;
								}
							}
						}
						if (anglePublic == false)
						{
							// キャラクター目線方向を固定にする場合のみ処理
							UnityEngine.Quaternion angle = UnityEngine.Quaternion.AngleAxis(workAngle2, workAxis);
							MainCameraMGR.Instance.getObject().transform.localRotation = angle * camQuat;
						}
						if (camLengthAdd > 0.0f)
						{
							if (camLength2 >= camDistance)
							{
								camLength2 = camDistance;
								work |= 2;
							}
						} else {
							if (camLength2 <= camDistance)
							{
								camLength2 = camDistance;
								work |= 2;
							}
						}
						if (anglePublic)
						{
							Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, UnityEngine.Quaternion.AngleAxis(workAngle2, workAxis), UnityEngine.Vector3.one);
							pos = matrix.MultiplyVector(pos);
						}
						pos *= camLength2;
						pos += changeParam;
						if (publicPosY)
						{
							pos.y = MainCameraMGR.Instance.getBasePosition().y;
						}
						MainCameraMGR.Instance.getObject().transform.position = pos;
						if (work == 3)
						{
							MainCameraMGR.Instance.setBasePosition(pos);
							MainCameraMGR.Instance.setBaseRotation(MainCameraMGR.Instance.getObject().transform.localEulerAngles);
							MainCameraMGR.Instance.setMainCamCtrlPos(null);
							MainCameraMGR.Instance.setMainCamCtrlRot(null);
							fActive = false;
							processNumber = 0;
						}
					}
					return;
				}
				return;
			}
			// Roll changes the camera's Euler angles through MainCameraMGR, with horizontal input
			// driving yaw (y) and vertical input driving pitch (x); it has the same three paths as
			// Move.
			if (type == CameraControlType.Roll)
			{
				// 動きに2点指が絡む場合は本ルーチンは行わない
				if ((touchAction & (int)CameraControlTouchAction.Double) == (int)CameraControlTouchAction.Double)
				{
					// The two-finger path checks the rotation slot only when scrPublic is set and
					// never claims it.
					if (scrPublic == true && MainCameraMGR.Instance.isMainCamCtrlRot() != null && MainCameraMGR.Instance.isMainCamCtrlRot() != this)
					{
						fActive = false;
						processNumber = 0;
						return;
					}
					if (touch == null)
					{
						fActive = false;
						processNumber = 0;
					} else {
						if (touchPosX == -1.0f && touchPosY == -1.0f)
						{
							touchPosX = touch.getStatusPos().x;
							touchPosY = touch.getStatusPos().y;
						} else {
							float moveValX = 0.0f;
							float moveValY = 0.0f;
							if (sridePad == false)
							{
								// Same drag conversion as Move; the projection-unit result is
								// added directly to the Euler angles.
								moveValX =    ((touch.getStatusPos().x - touchPosX) / UnityEngine.SafeScreen.width ) * UICameraMGR.Instance.getProjectionSizeWidth() * flickCoefficient;
								moveValY =    ((touch.getStatusPos().y - touchPosY) / UnityEngine.SafeScreen.height) * UICameraMGR.Instance.getProjectionSizeHeight() * flickCoefficient;
								touchPosX = touch.getStatusPos().x;
								touchPosY = touch.getStatusPos().y;
								moveValX = -moveValX;
								moveValY = -moveValY;
							} else {
								// フレーム落ち発生時は移動させない
								if (UnityEngine.Time.deltaTime > 0.070f)
								{
									fActive = false;
									processNumber = 0;
									return;
								}
								// Slide-pad mode normalizes by flickRollDistance; only Y is
								// negated here.
								moveValX =   ((touch.getStatusPos().x - touchPosX) / UnityEngine.SafeScreen.width ) * UICameraMGR.Instance.getProjectionSizeWidth();
								moveValY =   ((touch.getStatusPos().y - touchPosY) / UnityEngine.SafeScreen.height) * UICameraMGR.Instance.getProjectionSizeHeight();
								moveValY = -moveValY;
								moveValY = moveValY / flickRollDistance;
								if (Mathf.Abs(moveValY) > 1.0f)
									moveValY = moveValY / Mathf.Abs(moveValY);
								moveValX = moveValX / flickRollDistance;
								if (Mathf.Abs(moveValX) > 1.0f)
									moveValX = moveValX / Mathf.Abs(moveValX);
								if (Mathf.Abs(moveValY) < 0.15f)
									moveValY = 0.0f;
								if (Mathf.Abs(moveValX) < 0.15f)
									moveValX = 0.0f;
								if (moveValY == 0.0f && moveValX == 0.0f)
								{
									fActive = false;
									processNumber = 0;
									return;
								}
								moveValY = (moveValY * flickCoefficient) * UnityEngine.Time.deltaTime;
								moveValX = (moveValX * flickCoefficient) * UnityEngine.Time.deltaTime;
							}
							if ((flickDirection & 0x0003) == 1)
							{
								moveValY = 0.0f;
							}
							if ((flickDirection & 0x0003) == 2)
							{
								moveValX = 0.0f;
							}
							if (moveValY == 0.0f && moveValX == 0.0f)
							{
								fActive = false;
								processNumber = 0;
								return;
							}
							// Vertical finger movement changes pitch and horizontal movement
							// changes yaw.
							Vector3 pos = MainCameraMGR.Instance.getEulerAngles();
							pos.x += moveValY;
							pos.y += moveValX;
							// A step that would take an axis beyond its bound relative to the
							// first rotation is dropped for that axis only, keeping the current
							// angle.
							if (rollLimit)
							{
								if (rollMaximunLimit.x != rollMinimunLimit.x || rollMaximunLimit.y != rollMinimunLimit.y || rollMaximunLimit.z != rollMinimunLimit.z)
								{
									Vector3 workPos = pos - MainCameraMGR.Instance.getFirstRotation();
									// Xのリミット
									if (rollMaximunLimit.x != rollMinimunLimit.x)
									{
										if (workPos.x > rollMaximunLimit.x)
										{
											pos.x = MainCameraMGR.Instance.getEulerAngles().x;
										}
										if (workPos.x < rollMinimunLimit.x)
										{
											pos.x = MainCameraMGR.Instance.getEulerAngles().x;
										}
									}
									// Yのリミット
									if (rollMaximunLimit.y != rollMinimunLimit.y)
									{
										if (workPos.y > rollMaximunLimit.y)
										{
											pos.y = MainCameraMGR.Instance.getEulerAngles().y;
										}
										if (workPos.y < rollMinimunLimit.y)
										{
											pos.y = MainCameraMGR.Instance.getEulerAngles().y;
										}
									}
								}
							}
							// The base rotation follows each accepted step.
							MainCameraMGR.Instance.setBaseRotation(pos);
							MainCameraMGR.Instance.setEulerAngles (pos);
						}
						// As with Move, the two-finger path deactivates after each activation.
						fActive = false;
						processNumber = 0;
					}
					return;
				}
				// フリックで行う場合
				if (flickDependence == true && (touchAction & (int)CameraControlTouchAction.DragRun) == (int)CameraControlTouchAction.DragRun)
				{
					// Flick step 0: the flick's vertical part becomes the pitch change and its
					// horizontal part the yaw change.
					if (processNumber == 0)
					{
						if (touch == null)
						{
							fActive = false;
							processNumber = 0;
							return;
						}
						float val1 = 0.0f;
						float val2 = 0.0f;
						if (flickRollDistance > 0.0f)
						{
							val1 = touch.getFlickVector().y * flickRollDistance;
							val2 = touch.getFlickVector().x * flickRollDistance;
						} else {
							val1 = ((touch.getFlickVector().y * touch.getFlickPower()) / UnityEngine.SafeScreen.width ) * UICameraMGR.Instance.getProjectionSizeWidth();
							val2 = ((touch.getFlickVector().x * touch.getFlickPower()) / UnityEngine.SafeScreen.height) * UICameraMGR.Instance.getProjectionSizeHeight();
						}
						changeParam.Set(-val1 * flickCoefficient, -val2 * flickCoefficient, 0.0f);
						// Mask 1 rejects flicks whose vertical part is 0.5 or more and drops
						// pitch; mask 2 rejects strong horizontal flicks and drops yaw.
						if ((flickDirection & 0x0003) == 1)
						{
							if (Mathf.Abs(touch.getFlickVector().y) >= 0.5f)
							{
								fActive = false;
								processNumber = 0;
								return;
							}
							changeParam.x = 0.0f;
						} else
						if ((flickDirection & 0x0003) == 2)
						{
							if (Mathf.Abs(touch.getFlickVector().x) >= 0.5f)
							{
								fActive = false;
								processNumber = 0;
								return;
							}
							changeParam.y = 0.0f;
						}
						// Look-ahead at 7% of the change; unlike Move, an out-of-bounds result
						// abandons the whole flick instead of zeroing an axis.
						if (rollLimit)
						{
							if (rollMaximunLimit.x != rollMinimunLimit.x || rollMaximunLimit.y != rollMinimunLimit.y || rollMaximunLimit.z != rollMinimunLimit.z)
							{
								Vector3 work = MainCameraMGR.Instance.getEulerAngles();
								work.x += changeParam.x * 0.07f;
								work.y += changeParam.y * 0.07f;
								Vector3 workPos = work - MainCameraMGR.Instance.getFirstRotation();
								// Xのリミット
								if (rollMaximunLimit.x != rollMinimunLimit.x)
								{
									if (workPos.x > rollMaximunLimit.x)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
									if (workPos.x < rollMinimunLimit.x)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
								}
								// Yのリミット
								if (rollMaximunLimit.y != rollMinimunLimit.y)
								{
									if (workPos.y > rollMaximunLimit.y)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
									if (workPos.y < rollMinimunLimit.y)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
								}
							}
						}
						flickCurrentAttenuation = 1.0f;
						processNumber += 1;
					} else
					if (processNumber == 1)
					{
						// Only the rotation slot matters here.
						if ((changeParam.x == 0.0f && changeParam.y == 0.0f && changeParam.z == 0.0f) || (MainCameraMGR.Instance.isMainCamCtrlRot() != null && MainCameraMGR.Instance.isMainCamCtrlRot() != this))
						{
							fActive = false;
						} else
						{
							// Same stepping and attenuation as Move's step 1, measured from the
							// base rotation.
							Vector3 pos = MainCameraMGR.Instance.getEulerAngles();
							pos.Set(pos.x + (changeParam.x * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.y + (changeParam.y * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.z + (changeParam.z * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
							Vector3 workPos = pos - MainCameraMGR.Instance.getBaseRotation();
							int work = 0;
							if (flickAttenuation > 0.0f)
							{
								float len = Mathf.Sqrt((workPos.x * workPos.x) + (workPos.y * workPos.y) + (workPos.z * workPos.z));
								float work1 = Mathf.Sqrt((changeParam.x * changeParam.x) + (changeParam.y * changeParam.y) + (changeParam.z * changeParam.z));
								float attn = 1.0f - flickAttenuation;
								if (attn < 0.1f)
								{
									attn = 0.10f;
								}
								if ((len / work1) >= attn)
								{
									flickCurrentAttenuation -= (attn * UnityEngine.Time.deltaTime * speed) * getAttnMagni(flickAttenuation);
									if (flickCurrentAttenuation < 0.0f)
									{
										flickCurrentAttenuation = 0.0f;
										work = 7;
									}
								}
							}
							// Bounds clamp the offending axis to first rotation plus its bound and
							// mark only that axis done, so the other axes keep moving.
							if (rollLimit)
							{
								if (rollMaximunLimit.x != rollMinimunLimit.x || rollMaximunLimit.y != rollMinimunLimit.y || rollMaximunLimit.z != rollMinimunLimit.z)
								{
									Vector3 workPos1 = pos - MainCameraMGR.Instance.getFirstRotation();
									// Xのリミット
									if (rollMaximunLimit.x != rollMinimunLimit.x)
									{
										if (workPos1.x > rollMaximunLimit.x)
										{
											pos.x = rollMaximunLimit.x + MainCameraMGR.Instance.getFirstRotation().x;
											work |= 1;
										}
										if (workPos1.x < rollMinimunLimit.x)
										{
											pos.x = rollMinimunLimit.x + MainCameraMGR.Instance.getFirstRotation().x;
											work |= 1;
										}
									}
									// Yのリミット
									if (rollMaximunLimit.y != rollMinimunLimit.y)
									{
										if (workPos1.y > rollMaximunLimit.y)
										{
											pos.y = rollMaximunLimit.y + MainCameraMGR.Instance.getFirstRotation().y;
											work |= 2;
										}
										if (workPos1.y < rollMinimunLimit.y)
										{
											pos.y = rollMinimunLimit.y + MainCameraMGR.Instance.getFirstRotation().y;
											work |= 2;
										}
									}
									// Zのリミット
									if (rollMaximunLimit.z != rollMinimunLimit.z)
									{
										if (workPos1.z > rollMaximunLimit.z)
										{
											pos.z = rollMaximunLimit.z + MainCameraMGR.Instance.getFirstRotation().z;
											work |= 4;
										}
										if (workPos1.z < rollMinimunLimit.z)
										{
											pos.z = rollMinimunLimit.z + MainCameraMGR.Instance.getFirstRotation().z;
											work |= 4;
										}
									}
								}
							}
							// Per-axis completion as in Move: an axis snaps to base plus change
							// once reached, and an axis with no change is done at once.
							if (changeParam.x != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.x) >= UnityEngine.Mathf.Abs(changeParam.x))
								{
									pos.x = MainCameraMGR.Instance.getBaseRotation().x + changeParam.x;
									work |= 1;
								}
							} else {
								work |= 1;
							}
							if (changeParam.y != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.y) >= UnityEngine.Mathf.Abs(changeParam.y))
								{
									pos.y = MainCameraMGR.Instance.getBaseRotation().y + changeParam.y;
									work |= 2;
								}
							} else {
								work |= 2;
							}
							if (changeParam.z != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.z) >= UnityEngine.Mathf.Abs(changeParam.z))
								{
									pos.z = MainCameraMGR.Instance.getBaseRotation().z + changeParam.z;
									work |= 4;
								}
							} else {
								work |= 4;
							}
							// The rotation slot is claimed every frame and released, with the end
							// angles stored as base rotation, once all three bits are set.
							MainCameraMGR.Instance.setMainCamCtrlRot(this);
							if (work == 7)
							{
								MainCameraMGR.Instance.setMainCamCtrlRot(null);
								MainCameraMGR.Instance.setBaseRotation(pos);
								targetObject = null;
								fActive = false;
							}
							MainCameraMGR.Instance.setEulerAngles(pos);
						}
					}
					return;
				} else {
					// Programmatic turn by changeParam; the look-ahead runs whenever rollLimit is
					// on, regardless of touchAction.
					if (processNumber == 0)
					{
						if (rollLimit)
						{
							if (rollMaximunLimit.x != rollMinimunLimit.x || rollMaximunLimit.y != rollMinimunLimit.y || rollMaximunLimit.z != rollMinimunLimit.z)
							{
								Vector3 work = MainCameraMGR.Instance.getEulerAngles();
								work.x += changeParam.x * 0.07f;
								work.y += changeParam.y * 0.07f;
								Vector3 workPos = work - MainCameraMGR.Instance.getFirstRotation();
								// Xのリミット
								if (rollMaximunLimit.x != rollMinimunLimit.x)
								{
									if (workPos.x > rollMaximunLimit.x)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
									if (workPos.x < rollMinimunLimit.x)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
								}
								// Yのリミット
								if (rollMaximunLimit.y != rollMinimunLimit.y)
								{
									if (workPos.y > rollMaximunLimit.y)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
									if (workPos.y < rollMinimunLimit.y)
									{
										fActive = false;
										processNumber = 0;
										return;
									}
								}
							}
						}
						flickCurrentAttenuation = 1.0f;
						processNumber += 1;
					} else
					if (processNumber == 1)
					{
						// Same as the flick path's step 1.
						if ((changeParam.x == 0.0f && changeParam.y == 0.0f && changeParam.z == 0.0f) || (MainCameraMGR.Instance.isMainCamCtrlRot() != null && MainCameraMGR.Instance.isMainCamCtrlRot() != this))
						{
							fActive = false;
						} else
						{
							Vector3 pos = MainCameraMGR.Instance.getEulerAngles();
							pos.Set(pos.x + (changeParam.x * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.y + (changeParam.y * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.z + (changeParam.z * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
							 Vector3 workPos = pos - MainCameraMGR.Instance.getBaseRotation();
							int work = 0;
							if (flickAttenuation > 0.0f)
							{
								float len = Mathf.Sqrt((workPos.x * workPos.x) + (workPos.y * workPos.y) + (workPos.z * workPos.z));
								float work1 = Mathf.Sqrt((changeParam.x * changeParam.x) + (changeParam.y * changeParam.y) + (changeParam.z * changeParam.z));
								float attn = 1.0f - flickAttenuation;
								if (attn < 0.1f)
								{
									attn = 0.10f;
								}
								if ((len / work1) >= attn)
								{
									flickCurrentAttenuation -= (attn * UnityEngine.Time.deltaTime * speed) * getAttnMagni(flickAttenuation);
									if (flickCurrentAttenuation < 0.0f)
									{
										flickCurrentAttenuation = 0.0f;
										work = 7;
									}
								}
							}
							if (rollLimit)
							{
								if (rollMaximunLimit.x != rollMinimunLimit.x || rollMaximunLimit.y != rollMinimunLimit.y || rollMaximunLimit.z != rollMinimunLimit.z)
								{
									Vector3 workPos1 = pos - MainCameraMGR.Instance.getFirstRotation();
									// Xのリミット
									if (rollMaximunLimit.x != rollMinimunLimit.x)
									{
										if (workPos1.x > rollMaximunLimit.x)
										{
											pos.x = rollMaximunLimit.x + MainCameraMGR.Instance.getFirstRotation().x;
											work |= 1;
										}
										if (workPos1.x < rollMinimunLimit.x)
										{
											pos.x = rollMinimunLimit.x + MainCameraMGR.Instance.getFirstRotation().x;
											work |= 1;
										}
									}
									// Yのリミット
									if (rollMaximunLimit.y != rollMinimunLimit.y)
									{
										if (workPos1.y > rollMaximunLimit.y)
										{
											pos.y = rollMaximunLimit.y + MainCameraMGR.Instance.getFirstRotation().y;
											work |= 2;
										}
										if (workPos1.y < rollMinimunLimit.y)
										{
											pos.y = rollMinimunLimit.y + MainCameraMGR.Instance.getFirstRotation().y;
											work |= 2;
										}
									}
									// Zのリミット
									if (rollMaximunLimit.z != rollMinimunLimit.z)
									{
										if (workPos1.z > rollMaximunLimit.z)
										{
											pos.z = rollMaximunLimit.z + MainCameraMGR.Instance.getFirstRotation().z;
											work |= 4;
										}
										if (workPos1.z < rollMinimunLimit.z)
										{
											pos.z = rollMinimunLimit.z + MainCameraMGR.Instance.getFirstRotation().z;
											work |= 4;
										}
									}
								}
							}
							if (changeParam.x != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.x) >= UnityEngine.Mathf.Abs(changeParam.x))
								{
									pos.x = MainCameraMGR.Instance.getBaseRotation().x + changeParam.x;
									work |= 1;
								}
							} else {
								work |= 1;
							}
							if (changeParam.y != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.y) >= UnityEngine.Mathf.Abs(changeParam.y))
								{
									pos.y = MainCameraMGR.Instance.getBaseRotation().y + changeParam.y;
									work |= 2;
								}
							} else {
								work |= 2;
							}
							if (changeParam.z != 0.0f)
							{
								if (UnityEngine.Mathf.Abs(workPos.z) >= UnityEngine.Mathf.Abs(changeParam.z))
								{
									pos.z = MainCameraMGR.Instance.getBaseRotation().z + changeParam.z;
									work |= 4;
								}
							} else {
								work |= 4;
							}
							MainCameraMGR.Instance.setMainCamCtrlRot(this);
							if (work == 7)
							{
								MainCameraMGR.Instance.setMainCamCtrlRot(null);
								MainCameraMGR.Instance.setBaseRotation(pos);
								targetObject = null;
								fActive = false;
							}
							MainCameraMGR.Instance.setEulerAngles(pos);
						}
					}
				}
				return;
			}
			// Initialize moves and turns the camera back to MainCameraMGR's first position and
			// rotation.
			if (type == CameraControlType.Initialize)
			{
				if (processNumber == 0)
				{
					// Step 0 records the remaining offsets; if the camera is already there the
					// motion ends without claiming anything.
					changeParam = MainCameraMGR.Instance.getFirstPosition() - MainCameraMGR.Instance.getObject().transform.position;
					changeParam2 = MainCameraMGR.Instance.getFirstRotation() - MainCameraMGR.Instance.getEulerAngles();
					if (changeParam.x == 0.0f && changeParam.y == 0.0f && changeParam.z == 0.0f &&
						changeParam2.x == 0.0f && changeParam2.y == 0.0f && changeParam2.z == 0.0f)
					{
						fActive = false;
					} else {
						flickCurrentAttenuation = 1.0f;
						processNumber += 1;
					}
				} else
				if (processNumber == 1)
				{
					// Requires both owner slots free of other instances.
					if ((MainCameraMGR.Instance.isMainCamCtrlPos() != null && MainCameraMGR.Instance.isMainCamCtrlPos() != this) || MainCameraMGR.Instance.isMainCamCtrlRot() != null && MainCameraMGR.Instance.isMainCamCtrlRot() != this)
					{
						fActive = false;
					} else {
						int work = 0;
						Vector3 pos = MainCameraMGR.Instance.getObject().transform.position;
						// Position and angles advance together by their offsets times
						// deltaTime*speed*attenuation.
						pos.Set(pos.x + (changeParam.x * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.y + (changeParam.y * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), pos.z + (changeParam.z * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
						Vector3 workPos = pos - MainCameraMGR.Instance.getBasePosition();
						Vector3 angle = MainCameraMGR.Instance.getEulerAngles();
						angle.Set(angle.x + (changeParam2.x * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), angle.y + (changeParam2.y * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation), angle.z + (changeParam2.z * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
							// Slowing follows the position progress, or the angle progress when
							// there is no position offset; reaching 0 marks all six parts done.
							if (flickAttenuation > 0.0f)
							{
								float len = Mathf.Sqrt((workPos.x * workPos.x) + (workPos.y * workPos.y) + (workPos.z * workPos.z));
								float work1 = Mathf.Sqrt((changeParam.x * changeParam.x) + (changeParam.y * changeParam.y) + (changeParam.z * changeParam.z));
								if (changeParam.x == 0.0f && changeParam.y == 0.0f && changeParam.z == 0.0f)
								{
									workPos = angle - MainCameraMGR.Instance.getBaseRotation();
									len = Mathf.Sqrt((workPos.x * workPos.x) + (workPos.y * workPos.y) + (workPos.z * workPos.z));
									work1 = Mathf.Sqrt((changeParam2.x * changeParam2.x) + (changeParam2.y * changeParam2.y) + (changeParam2.z * changeParam2.z));
								}
								float attn = 1.0f - flickAttenuation;
								if (attn < 0.1f)
								{
									attn = 0.10f;
								}
								if ((len / work1) >= attn)
								{
									flickCurrentAttenuation -= (attn * UnityEngine.Time.deltaTime * speed) * getAttnMagni(flickAttenuation);
									if (flickCurrentAttenuation < 0.0f)
									{
										flickCurrentAttenuation = 0.0f;
										work = 15 + 48;
									}
								}
							}
							// Ｘ移動
							if (changeParam.x != 0.0f)
							{
								// Each axis snaps to its first value once it passes it in the
								// direction of travel; bits 1, 2, 4 are position axes and 8, 16,
								// 32 angle axes, and an axis with no offset is done at once.
								if (changeParam.x < 0.0f)
								{
									if (pos.x <= MainCameraMGR.Instance.getFirstPosition().x)
									{
										pos.x = MainCameraMGR.Instance.getFirstPosition().x;
										work |= 1;
									}
								} else {
									if (pos.x >= MainCameraMGR.Instance.getFirstPosition().x)
									{
										pos.x = MainCameraMGR.Instance.getFirstPosition().x;
										work |= 1;
									}
								}
							} else {
								work |= 1;
							}
							// Ｙ移動
							if (changeParam.y != 0.0f)
							{
								if (changeParam.y < 0.0f)
								{
									if (pos.y <= MainCameraMGR.Instance.getFirstPosition().y)
									{
										pos.y = MainCameraMGR.Instance.getFirstPosition().y;
										work |= 2;
									}
								} else {
									if (pos.y >= MainCameraMGR.Instance.getFirstPosition().y)
									{
										pos.y = MainCameraMGR.Instance.getFirstPosition().y;
										work |= 2;
									}
								}
							} else {
								work |= 2;
							}
							// Ｚ移動
							if (changeParam.z != 0.0f)
							{
								if (changeParam.z < 0.0f)
								{
									if (pos.z <= MainCameraMGR.Instance.getFirstPosition().z)
									{
										pos.z = MainCameraMGR.Instance.getFirstPosition().z;
										work |= 4;
									}
								} else {
									if (pos.z >= MainCameraMGR.Instance.getFirstPosition().z)
									{
										pos.z = MainCameraMGR.Instance.getFirstPosition().z;
										work |= 4;
									}
								}
							} else {
								work |= 4;
							}
							// Ｘ角度
							if (changeParam2.x != 0.0f)
							{
								if (changeParam2.x < 0.0f)
								{
									if (angle.x <= MainCameraMGR.Instance.getFirstRotation().x)
									{
										angle.x = MainCameraMGR.Instance.getFirstRotation().x;
										work |= 8;
									}
								} else {
									if (angle.x >= MainCameraMGR.Instance.getFirstRotation().x)
									{
										angle.x = MainCameraMGR.Instance.getFirstRotation().x;
										work |= 8;
									}
								}
							} else {
								work |= 8;
							}
							// Ｙ角度
							if (changeParam2.y != 0.0f)
							{
								if (changeParam2.y < 0.0f)
								{
									if (angle.y <= MainCameraMGR.Instance.getFirstRotation().y)
									{
										angle.y = MainCameraMGR.Instance.getFirstRotation().y;
										work |= 16;
									}
								} else {
									if (angle.y >= MainCameraMGR.Instance.getFirstRotation().y)
									{
										angle.y = MainCameraMGR.Instance.getFirstRotation().y;
										work |= 16;
									}
								}
							} else {
								work |= 16;
							}
							// Ｚ角度
							if (changeParam2.z != 0.0f)
							{
								if (changeParam2.z < 0.0f)
								{
									if (angle.z <= MainCameraMGR.Instance.getFirstRotation().z)
									{
										angle.z = MainCameraMGR.Instance.getFirstRotation().z;
										work |= 32;
									}
								} else {
									if (angle.z >= MainCameraMGR.Instance.getFirstRotation().z)
									{
										angle.z = MainCameraMGR.Instance.getFirstRotation().z;
										work |= 32;
									}
								}
							} else {
								work |= 32;
							}
							
						MainCameraMGR.Instance.setMainCamCtrlPos(this);
						MainCameraMGR.Instance.setMainCamCtrlRot(this);
						// 63 is all six bits. On completion the slots are released, the first pose
						// becomes the base, and fStop is set so this instance stays idle until
						// setStop(false).
						if (work == (15 + 48))
						{
							MainCameraMGR.Instance.setMainCamCtrlPos(null);
							MainCameraMGR.Instance.setMainCamCtrlRot(null);
							MainCameraMGR.Instance.setBasePosition(pos);
							MainCameraMGR.Instance.setBaseRotation(angle);
							fActive = false;
							fStop = true;
						}
						MainCameraMGR.Instance.getObject().transform.position = pos;
						MainCameraMGR.Instance.setEulerAngles (angle);
					}
				}
				return;
			}
			// Tailing swings the camera around a followed object to a fixed distance, either
			// animated or in one jump.
			if (type == CameraControlType.Tailing)
			{
				if (processNumber == 0)
				{
					// Without an object to follow the motion ends.
					if (tailingObject == null)
					{
						processNumber = 0;
						fActive = false;
						return;
					}
					// カメラターゲット位置取得
					if (targetObject == null)
					{
						// The follow target is the GameObjectMGR entry for tailingObject; failing
						// a direct match it is looked up by the name getGameObjectName gives for
						// the object's name, or by the raw name when that is null or empty.
						int work = GameObjectMGR.Instance.hasGameObject(tailingObject);
						if (work != -1)
						{
							targetObject = GameObjectMGR.Instance.getGameObject(work);
						} else {
							string workName = GameObjectMGR.Instance.getGameObjectName(tailingObject.name);
							if (workName != null && workName.Length > 0)
							{
								work = GameObjectMGR.Instance.hasGameObject(workName);
							} else {
								work = GameObjectMGR.Instance.hasGameObject(tailingObject.name);
							}
							if (work != -1)
							{
								targetObject = GameObjectMGR.Instance.getGameObject(work);
							}
						}
					}
					// Not found yet: fActive stays set, so the lookup is retried on every update.
					if (targetObject == null)
					{
						processNumber = 0;
						return;
					}
					// 追尾オプションの向きを加味する
					if (fTailingObjectAngPublic)
					{
						// Facing option: the target's rotation turns tailingObjectDirectional into
						// a world direction, and the camera is yawed toward it.
						if (tailingObjectDirectional.x != 0.0f || tailingObjectDirectional.y != 0.0f || tailingObjectDirectional.z != 0.0f)
						{
							Matrix4x4 work4x4 = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, targetObject.transform.localRotation, UnityEngine.Vector3.one);
							Vector3 work = work4x4.MultiplyVector(tailingObjectDirectional);
							work.Normalize();
							Vector3 eulerAngles = MainCameraMGR.Instance.getObject().transform.eulerAngles;
							Vector3 eulerAngles2 = eulerAngles;
							// Pitch and roll are cleared first so the angle is measured between
							// headings, and the axis is reduced to its Y part so only yaw changes;
							// at exactly 180 degrees the cross product is zero, so Y is set to 1.
							eulerAngles.x = 0.0f;
							eulerAngles.z = 0.0f;
							MainCameraMGR.Instance.getObject().transform.eulerAngles = eulerAngles;
							Matrix4x4 workMatrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, MainCameraMGR.Instance.getObject().transform.localRotation, UnityEngine.Vector3.one);
							Vector3 vec = workMatrix.MultiplyVector(new Vector3(0.0f, 0.0f ,1.0f));
							vec.Normalize();
							float angle = acosDegree(Vector3.Dot(vec, work));
							Vector3 axics = Vector3.Cross(vec, work);
							if (angle == 180.0f)
							{
								axics.y = 1.0f;
							}
							axics.x = axics.z = 0.0f;
							// Turns under 1 degree are skipped; either way the original pitch and
							// roll are restored around the resulting yaw. A real turn also becomes
							// the base rotation and frees the rotation slot.
							if (angle >= 1.0f)
							{
								MainCameraMGR.Instance.getObject().transform.localRotation *= UnityEngine.Quaternion.AngleAxis(angle, axics);
								eulerAngles2.y = MainCameraMGR.Instance.getObject().transform.eulerAngles.y;
								MainCameraMGR.Instance.getObject().transform.eulerAngles = eulerAngles2;
								MainCameraMGR.Instance.setBaseRotation(MainCameraMGR.Instance.getObject().transform.eulerAngles);
								MainCameraMGR.Instance.setMainCamCtrlRot(null);
							} else {
								eulerAngles2.y = MainCameraMGR.Instance.getObject().transform.eulerAngles.y;
								MainCameraMGR.Instance.getObject().transform.eulerAngles = eulerAngles2;
							}
						}
					}
					// Like Zoom with anglePublic set: the follow point is the target plus
					// tailingVec, flickMoveDistance is the follow distance, and the turn takes the
					// point-to-camera direction onto the camera's backward axis.
					Vector3 vec1 = new Vector3(0.0f, 0.0f, -1.0f);
					vec1 = UnityEngine.Matrix4x4.TRS(
						UnityEngine.Vector3.zero,
						MainCameraMGR.Instance.getObject().transform.localRotation,
						UnityEngine.Vector3.one
					).MultiplyVector(vec1);
					Vector3 pos = targetObject.transform.position;
					pos += tailingVec; // 追尾補正
					camBase = MainCameraMGR.Instance.getObject().transform.position - pos;
					camLength  = Mathf.Sqrt((camBase.x * camBase.x) + (camBase.y * camBase.y) + (camBase.z * camBase.z));
					camLengthAdd = flickMoveDistance - camLength;
					// An exact distance match ends the motion in step 0 without turning, unless
					// the position is set directly below.
					if (Mathf.Abs(camLengthAdd) == 0.0f && !fTailingObjectPosPublic)
					{
						processNumber = 0;
						fActive = false;
						return;
					}
					camLength2 = camLength;
					camBase.Normalize();
					workAngle = acosDegree(Vector3.Dot(camBase, vec1));
					workAxis  = Vector3.Cross(camBase, vec1);
					workAngle2 = 0.0f;
					// Direct mode computes the final position in one step and writes it as the
					// base; processNumber stays 0.
					if (fTailingObjectPosPublic)
					{
						Vector3 camWork = camBase;
						camWork = UnityEngine.Matrix4x4.TRS(
							UnityEngine.Vector3.zero,
							UnityEngine.Quaternion.AngleAxis(workAngle, workAxis),
							UnityEngine.Vector3.one
						).MultiplyVector(camWork);
						camWork *= flickMoveDistance;
						camWork += targetObject.transform.position + tailingVec; // 追尾補正
						MainCameraMGR.Instance.getObject().transform.position = camWork;
						MainCameraMGR.Instance.setBasePosition(camWork);
						MainCameraMGR.Instance.setMainCamCtrlPos(null);
						fActive = false;
					} else {
						// Animated mode holds the position slot until done.
						MainCameraMGR.Instance.setMainCamCtrlPos(this);
						flickCurrentAttenuation = 1.0f;
						processNumber += 1;
					}
				} else
				if (processNumber == 1)
				{
					Vector3 pos = camBase;
					int work = 0;
					if (timeFixedControlSpeed)
					{
						// Same advance as Zoom: full turn in 1/speed seconds when time-fixed,
						// otherwise deltaTime*speed degrees per frame.
						workAngle2 = workAngle2 + (workAngle * UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation);
					} else {
						workAngle2 = workAngle2 + (UnityEngine.Time.deltaTime * speed);
					}
					if (workAngle2 >= workAngle)
					{
						workAngle2 = workAngle;
						work |= 1;
					}
					if (timeFixedControlSpeed)
					{
						camLength2 = camLength2 + (camLengthAdd * (UnityEngine.Time.deltaTime * speed * flickCurrentAttenuation));
					} else {
						camLength2 = camLength2 + (camLengthAdd * ((UnityEngine.Time.deltaTime * speed)/workAngle));
					}
					// Distance clamp as in Zoom, with flickMoveDistance as the end distance; done
					// in bit 2.
					if (camLengthAdd > 0.0f)
					{
						if (camLength2 >= flickMoveDistance)
						{
							camLength2 = flickMoveDistance;
							work |= 2;
						}
					} else {
						if (camLength2 <= flickMoveDistance)
						{
							camLength2 = flickMoveDistance;
							work |= 2;
						}
					}
					// Attenuation as in Zoom, keyed to the fraction of the turn done.
					if (flickAttenuation > 0.0f)
					{
						float attn = 1.0f - flickAttenuation;
						if (attn < 0.1f)
						{
							attn = 0.10f;
						}
						if ((workAngle2 / workAngle) >= attn)
						{
							flickCurrentAttenuation -= (attn * UnityEngine.Time.deltaTime * speed) * getAttnMagni(flickAttenuation) * 0.9f;
							if (flickCurrentAttenuation < 0.0f)
							{
								flickCurrentAttenuation = 0.0f;
								work = 3;
							}
						}
					}
					pos = UnityEngine.Matrix4x4.TRS(
						UnityEngine.Vector3.zero,
						UnityEngine.Quaternion.AngleAxis(workAngle2, workAxis),
						UnityEngine.Vector3.one
					).MultiplyVector(pos);
					pos *= camLength2;
					// The follow point is re-read every frame, so a moving target is followed
					// while the camera swings into place.
					pos += targetObject.transform.position + tailingVec; // 追尾補正
					
					MainCameraMGR.Instance.getObject().transform.position = pos;
					// Ends once turn and distance are both done; this phase leaves the rotation
					// untouched, so only the base position is stored.
					if (work == 3)
					{
						MainCameraMGR.Instance.setBasePosition(pos);
						MainCameraMGR.Instance.setMainCamCtrlPos(null);
						fActive = false;
						processNumber = 0;
					}
				}
				return;
			}
		}
	}
}
