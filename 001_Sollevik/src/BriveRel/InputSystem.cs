/*
 * Collects per-frame input into one shared InputSystem: direction and fire bits from axes,
 * joystick buttons and digit keys, an Escape press flag, and eleven TouchInfo slots. On touch
 * devices Unity touches feed the slots; on other devices the left mouse button feeds slot 0. Each
 * update first calls end() to clear the previous frame's touch statuses, key bits and Escape flag.
 * Then, at most once per Time.frameCount and only while not stopped, it rebuilds them. Press, move
 * and release events go through setPress, setMove and setRelease, and a raycast chain then picks
 * the touched object and camera.
 */
using UnityEngine;

namespace BriveRel
{
    public class InputSystem
    {
        /// <summary>
        /// Each constant is a separate bit, so several can be held together in keyStatus; for
        /// example, KEY_LEFT | KEY_UP is 0x0005. checkKeyStatus sets only the four directions and
        /// FIRE0 to FIRE3.
        /// </summary>
        public const int KEY_UP = 0x0001;
        public const int KEY_DOWN = 0x0002;
        public const int KEY_LEFT = 0x0004;
        public const int KEY_RIGHT = 0x0008;
        public const int KEY_FIRE0 = 0x0010;
        public const int KEY_FIRE1 = 0x0020;
        public const int KEY_FIRE2 = 0x0040;
        public const int KEY_FIRE3 = 0x0080;
        public const int KEY_FIRE4 = 0x0100;
        public const int KEY_FIRE5 = 0x0200;
        public const int KEY_FIRE6 = 0x0400;
        public const int KEY_FIRE7 = 0x0800;

        /// <summary>
        /// Holds the Time.frameCount of the last update that got past the guard. Starting at -1
        /// means the first update always runs.
        /// </summary>
        int frameCount = -1;
        /// <summary>
        /// Slot indices run from 0 to 10. getTouchInfo returns null for a fingerId of 11 or more,
        /// so update skips such touches.
        /// </summary>
        public const int TOUCH_EVENT_COUNT = 11;
        TouchInfo[] touchInfo = new TouchInfo[TOUCH_EVENT_COUNT];
        /// <summary>
        /// Per-slot flag set through setTouchUse. Both end() and slot creation reset it to false,
        /// so it only lasts until the next update.
        /// </summary>
        bool[] touchUsed = new bool[TOUCH_EVENT_COUNT];
        bool fTouchInfoInit = false;
        int keyStatus;
        /// <summary>
        /// Maximum length of every 3D Physics.Raycast below; the 2D raycasts are not limited by it.
        /// </summary>
        float distance = 50f;
        /// <summary>
        /// Last mouse position seen by update. Starting at -1 makes the first frame with the button
        /// held count as movement.
        /// </summary>
        float mouseX = -1f;
        float mouseY = -1f;
        Camera nguiCamera;
        /// <summary>
        /// Set by the first non-null camera passed to setNguiCamera and never replaced afterwards,
        /// so returnNguiPrimaryCamera can restore it.
        /// </summary>
        Camera nguiPrimaryCamera;
        private int touchCount = 0;
        /// <summary>
        /// Signed change in Input.touchCount since the last processed frame; for example, going
        /// from 1 to 3 touches gives 2. It is reset to 0 on every processed update.
        /// </summary>
        int fTouchCountChange;
        /// <summary>
        /// While true, update still runs end() but returns before reading any new input.
        /// </summary>
        bool fStop;

        /// <summary>
        /// True only on the platforms listed in checkEscapeKeyMode. Elsewhere Escape presses are
        /// never recorded.
        /// </summary>
        bool fEscapeKeyMode = false;
        bool fEscapeKey = false;

        public bool isEscapeKey { get { return fEscapeKey; } }
        public void clearEscapeKey() { fEscapeKey = false; }

        /// <summary>
        /// The single instance is built by the static field initializer, so initialize and its
        /// platform check run when the type is first used.
        /// </summary>
        private InputSystem()
        {
            initialize();
        }

        private static InputSystem instance = new InputSystem();
        public static InputSystem Instance { get { return instance; } }

        /// <summary>
        /// Replaces the camera tried first in the raycast chain. Only the first non-null camera
        /// becomes the primary one.
        /// </summary>
        public void setNguiCamera(Camera camera)
        {
            nguiCamera = camera;
            if (nguiPrimaryCamera == null && nguiCamera != null)
            {
                nguiPrimaryCamera = nguiCamera;
            }
        }
        public Camera getNguiCamera { get { return nguiCamera; } }

        /// <summary>
        /// If no non-null camera was ever set, this sets nguiCamera back to null.
        /// </summary>
        public void returnNguiPrimaryCamera() { nguiCamera = nguiPrimaryCamera; }

        /// <summary>
        /// The flag guard makes later calls do nothing. getTouchInfo and setPress return early
        /// until this has run.
        /// </summary>
        private void initialize()
        {
            if (fTouchInfoInit == true) return;
            fTouchInfoInit = true;

            // タッチ情報初期化
            for (int idx = 0; idx < touchInfo.Length; ++idx)
            {
                touchInfo[idx] = new TouchInfo();
                // Every place that creates a slot uses the same start arguments, offset by the
                // slot index.
                touchInfo[idx].start(36864 + idx, 0.1f);
                touchUsed[idx] = false;
            }

            // キーステータス初期化
            keyStatus = 0x0000;

            // EscapeキーをPressしたかどうかが検知できるフラグ
            checkEscapeKeyMode();
        }

        /// <summary>
        /// Negative numbers are ignored. Any other number is used directly as a slot index.
        /// </summary>
        public void setTouchUse(int num)
        {
            if (num < 0) return;

            touchUsed[num] = true;
        }

        public bool isTouchUse(int num)
        {
            if (num < 0) return false;

            return touchUsed[num];
        }

        /// <summary>
        /// Uses two passes. The first updates the slot already holding this ID. If none matches,
        /// the second takes the first slot whose ID is -1. If there is neither, the press is
        /// dropped.
        /// </summary>
        public void setPress(int ID, float x, float y)
        {

            if (fTouchInfoInit == false) return;

            bool fSetting = false;
            for (int i = 0; i < touchInfo.Length; ++i)
            {

                // A null slot is created on the spot with the same settings as in initialize, so
                // the search never dereferences null.
                if (touchInfo[i] == null)
                {
                    touchInfo[i] = new TouchInfo();
                    touchInfo[i].start(36864 + i, 0.1f);
                    touchUsed[i] = false;
                }
                if (touchInfo[i].getID() == ID)
                {
                    touchInfo[i].update(TouchInfo.STATUS.PRESS, ID, x, y);
                    fSetting = true;
                    break;
                }
            }
            // No slot carried this ID, so the event claims the first slot reporting -1.
            if (fSetting == false)
            {

                for (int i = 0; i < touchInfo.Length; ++i)
                {

                    if (touchInfo[i] == null)
                    {
                        touchInfo[i] = new TouchInfo();
                        touchInfo[i].start(36864 + i, 0.1f);
                        touchUsed[i] = false;
                    }
                    if (touchInfo[i].getID() == -1)
                    {
                        touchInfo[i].update(TouchInfo.STATUS.PRESS, ID, x, y);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same two-pass slot search as setPress, but it records a release status.
        /// </summary>
        public void setRelease(int ID, float x, float y)
        {

            bool fSetting = false;

            for (int i = 0; i < touchInfo.Length; ++i)
            {

                if (touchInfo[i] == null)
                {
                    touchInfo[i] = new TouchInfo();
                    touchInfo[i].start(36864 + i, 0.1f);
                    touchUsed[i] = false;
                }
                if (touchInfo[i].getID() == ID)
                {
                    touchInfo[i].update(TouchInfo.STATUS.RELESE, ID, x, y);
                    fSetting = true;
                    break;
                }
            }
            if (fSetting == false)
            {

                for (int i = 0; i < touchInfo.Length; ++i)
                {

                    if (touchInfo[i] == null)
                    {
                        touchInfo[i] = new TouchInfo();
                        touchInfo[i].start(36864 + i, 0.1f);
                        touchUsed[i] = false;
                    }
                    if (touchInfo[i].getID() == -1)
                    {
                        touchInfo[i].update(TouchInfo.STATUS.RELESE, ID, x, y);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same two-pass slot search as setPress, but it records a move status.
        /// </summary>
        public void setMove(int ID, float x, float y)
        {

            int idx;
            bool fSetting;

            fSetting = false;
            for (idx = 0; idx < touchInfo.Length; ++idx)
            {

                if (touchInfo[idx] == null)
                {
                    touchInfo[idx] = new TouchInfo();
                    touchInfo[idx].start(36864 + idx, 0.1f);
                    touchUsed[idx] = false;
                }
                if (touchInfo[idx].getID() == ID)
                {
                    touchInfo[idx].update(TouchInfo.STATUS.MOVE, ID, x, y);
                    fSetting = true;
                    break;
                }
            }

            if (fSetting == false)
            {
                for (idx = 0; idx < touchInfo.Length; ++idx)
                {
                    if (touchInfo[idx] == null)
                    {
                        touchInfo[idx] = new TouchInfo();
                        touchInfo[idx].start(36864 + idx, 0.1f);
                        touchUsed[idx] = false;
                    }
                    if (touchInfo[idx].getID() == -1)
                    {
                        touchInfo[idx].update(TouchInfo.STATUS.MOVE, ID, x, y);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null before initialization or when num is outside 0 to TOUCH_EVENT_COUNT - 1.
        /// update relies on this null to skip out-of-range finger IDs.
        /// </summary>
        public TouchInfo getTouchInfo(int num)
        {

            if (fTouchInfoInit == false) return null;

            if (num < 0 || num >= touchInfo.Length)
            {
                return null;
            }
            return touchInfo[num];
        }

        /** タッチ数の変更イベント取得 */
        public int isTouchCountChange() { return fTouchCountChange; }

        /// <summary>
        /// Sets the flag that makes update stop after its cleanup step.
        /// </summary>
        public void stop(bool flag)
        {
            fStop = flag;
        }

        /** キーステータス取得 */
        public int getKeyStatus()
        {
            return keyStatus;
        }
        /// <summary>
        /// Only ORs bits in and never clears them. It depends on end() having zeroed keyStatus
        /// earlier in the same update. Nothing is set on iOS.
        /// </summary>
        private void checkKeyStatus()
        {

            Vector2 stick;

            if (DeviceInfo.Instance.getOSType != OSType.IOS)
            {

                // Raw axes give -1, 0 or 1 per axis without smoothing. A negative x sets LEFT and
                // a positive x sets RIGHT, so both are never set from the stick at the same time.
                stick = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

                if (stick.x < 0)
                {
                    keyStatus |= KEY_LEFT;
                }
                else if (stick.x > 0)
                {
                    keyStatus |= KEY_RIGHT;
                }
                if (stick.y < 0)
                {
                    keyStatus |= KEY_DOWN;
                }
                else if (stick.y > 0)
                {
                    keyStatus |= KEY_UP;
                }

                // Each of FIRE0 to FIRE3 is set while either the matching joystick button or the
                // same digit key is held.
                if ((Input.GetKey("joystick button 0")) || (Input.GetKey("0")))
                {
                    keyStatus |= InputSystem.KEY_FIRE0;
                }
                if ((Input.GetKey("joystick button 1")) || (Input.GetKey("1")))
                {
                    keyStatus |= InputSystem.KEY_FIRE1;
                }
                if ((Input.GetKey("joystick button 2")) || (Input.GetKey("2")))
                {
                    keyStatus |= InputSystem.KEY_FIRE2;
                }
                if ((Input.GetKey("joystick button 3")) || (Input.GetKey("3")))
                {
                    keyStatus |= InputSystem.KEY_FIRE3;
                }

            }

        }

        /// <summary>
        /// Enables Escape detection only on the platforms checked here.
        /// </summary>
        private void checkEscapeKeyMode()
        {
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.WP8Player ||
                Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                fEscapeKeyMode = true;
            }
        }

        /** 更新 */
        public void update()
        {

            // クリーンアップ処理
            end();

            // end() runs before this guard. A second call in the same frame still clears statuses,
            // key bits and the Escape flag, then returns without rebuilding them, so update is
            // meant to run once per frame.
            if (frameCount == Time.frameCount || fStop) return;

            // fEscapeKey stays true from this update until the next update's end() call or until
            // clearEscapeKey.
            if (fEscapeKeyMode == true)
            {
                if (Input.GetKeyDown(KeyCode.Escape) == true)
                {
                    fEscapeKey = true;
                    MainSystemCore.debugPrint("Push Escape Key");
                }
            }

            checkKeyStatus();

            fTouchCountChange = 0;

            if (DeviceInfo.Instance.isTouchDevice == true)
            {

                // Records the delta and stores the new count, so each change is reported on one
                // frame only.
                if (touchCount != Input.touchCount)
                {
                    fTouchCountChange = Input.touchCount - touchCount;
                    touchCount = Input.touchCount;
                }

                RaycastHit hit = new RaycastHit();

                for (int idx = 0; idx < Input.touchCount; ++idx)
                {

                    bool fSetting = false;

                    // When the number of touches changed, every current touch is raycast again,
                    // even one that has not moved.
                    if (fTouchCountChange != 0)
                    {
                        fSetting = true;
                    }

                    Touch touch = Input.GetTouch(idx);
                    // The slot read here is picked by fingerId used as an index. setPress, setMove
                    // and setRelease instead pick their slot by stored ID.
                    TouchInfo inf = getTouchInfo(touch.fingerId);

                    if (inf == null) continue;

                    // These are separate if statements, one per phase. Stationary and Canceled
                    // touches call no setter and only get a raycast when the touch count changed.
                    if (touch.phase == TouchPhase.Began)
                    {
                        inf.setTouchObjectHandle(null);
                        setPress(touch.fingerId, touch.position.x, touch.position.y);
                        fSetting = true;
                    }
                    if (touch.phase == TouchPhase.Moved)
                    {
                        inf.setTouchObjectHandle(null);
                        setMove(touch.fingerId, touch.position.x, touch.position.y);
                        fSetting = true;
                    }
                    if (touch.phase == TouchPhase.Ended)
                    {
                        inf.setTouchObjectHandle(null);
                        setRelease(touch.fingerId, touch.position.x, touch.position.y);
                        fSetting = true;
                    }

                    if (fSetting == true)
                    {

                        // A slot that is still touching and has a lock object skips the raycast.
                        // Its handle then stays at the null set just above.
                        if (inf.isTouch() == true)
                        {
                            // タッチ中なら黙ってCOOL DOWN
                            if (inf.getLockObject() != null) continue;
                        }

                        Vector3 pos = new Vector3(touch.position.x, touch.position.y, 0);
                        bool fHit = false;
                        Ray ray;

                        // The raycast chain tries the NGUI camera first: a 3D ray limited to
                        // distance, then a 2D ray cast downward from the touch's world point.
                        if (getNguiCamera != null)
                        {
                            ray = getNguiCamera.ScreenPointToRay(pos);

                            if (Physics.Raycast(ray, out hit, distance) == true)
                            {

                                inf.setCamera(getNguiCamera);
                                inf.setTouchObjectHandle(hit.collider.gameObject);
                                inf.setHitPoint(hit.point);

                                fHit = true;

                            }
                            else
                            {
                                // The 2D raycast starts at ScreenToWorldPoint of the touch with z
                                // = 0 and has no length limit.
                                RaycastHit2D hit2 = Physics2D.Raycast(getNguiCamera.ScreenToWorldPoint(pos), -Vector2.up);
                                if (hit2)
                                {
                                    inf.setCamera(getNguiCamera);
                                    inf.setTouchObjectHandle(hit2.collider.gameObject);
                                    inf.setHitPoint(hit2.point);

                                    fHit = true;
                                }
                            }
                        }

                        // The fallback tries each active UICamera from GameObjectMGR. The loop
                        // does not stop on a hit, so a later camera that also hits overwrites the
                        // earlier result.
                        if (fHit == false)
                        {

                            for (int no = 0; no < GameObjectMGR.Instance.getGameObjectCount(GameObjectKind.UICamera); ++no)
                            {

                                GameObject uiCamera = GameObjectMGR.Instance.getGameObject(GameObjectKind.UICamera, no, true);
                                if (uiCamera == null) continue;
                                if (uiCamera.activeSelf == false) continue;
                                if (uiCamera.GetComponent<Camera>() == null) continue;

                                ray = uiCamera.GetComponent<Camera>().ScreenPointToRay(pos);
                                if (Physics.Raycast(ray, out hit, distance) == true)
                                {

                                    inf.setCamera(uiCamera.GetComponent<Camera>());
                                    inf.setTouchObjectHandle(hit.collider.gameObject);
                                    inf.setHitPoint(hit.point);

                                    fHit = true;

                                }
                                else
                                {
                                    RaycastHit2D hit2 = Physics2D.Raycast(uiCamera.GetComponent<Camera>().ScreenToWorldPoint(pos), -Vector2.up);
                                    if (hit2)
                                    {
                                        inf.setCamera(uiCamera.GetComponent<Camera>());
                                        inf.setTouchObjectHandle(hit2.collider.gameObject);
                                        inf.setHitPoint(hit2.point);

                                        fHit = true;
                                    }
                                }
                            }

                            // Last resort is the main camera, with a 3D raycast only. If this
                            // misses too, the slot keeps its cleared handle.
                            if (fHit == false && MainCameraMGR.Instance != null)
                            {

                                if (MainCameraMGR.Instance.getObject() != null)
                                {

                                    ray = MainCameraMGR.Instance.getObject().GetComponent<Camera>().ScreenPointToRay(pos);
                                    if (Physics.Raycast(ray, out hit, distance) == true)
                                    {
                                        inf.setCamera(MainCameraMGR.Instance.getObject().GetComponent<Camera>());
                                        inf.setTouchObjectHandle(hit.collider.gameObject);
                                        inf.setHitPoint(hit.point);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {

                // Without touch support, the left mouse button acts as finger 0. The else-if chain
                // allows at most one of press, release or move per frame.
                if (getTouchInfo(0) != null)
                {

                    bool fSetting = false;

                    if (Input.GetMouseButtonDown(0) == true)
                    {
                        getTouchInfo(0).setTouchObjectHandle(null);
                        setPress(0, Input.mousePosition.x, Input.mousePosition.y);
                        fSetting = true;
                    }
                    else
                    if (Input.GetMouseButtonUp(0) == true)
                    {
                        getTouchInfo(0).setTouchObjectHandle(null);
                        setRelease(0, Input.mousePosition.x, Input.mousePosition.y);
                        fSetting = true;
                    }
                    else
                    if (Input.GetMouseButton(0) == true)
                    {
                        // While the button is held, a move is recorded only if the position
                        // differs from the previous frame's.
                        if (mouseX != Input.mousePosition.x || mouseY != Input.mousePosition.y)
                        {
                            getTouchInfo(0).setTouchObjectHandle(null);
                            setMove(0, Input.mousePosition.x, Input.mousePosition.y);
                            fSetting = true;
                        }
                    }

                    // The position is cached every processed frame, including frames where the
                    // button is up. This keeps the next held-frame comparison current.
                    mouseX = Input.mousePosition.x;
                    mouseY = Input.mousePosition.y;

                    if (fSetting == true)
                    {

                        // タッチ中なら黙ってCOOL DOWN
                        bool fCoolDown = getTouchInfo(0).isTouch() == true && getTouchInfo(0).getLockObject() != null;

                        // When fCoolDown is true the slot keeps its lock object and gets no new
                        // camera, handle or hit point this frame.
                        if (fCoolDown == false)
                        {

                            Ray ray;
                            RaycastHit hit = new RaycastHit();
                            bool fHit = false;

                            if (getNguiCamera != null)
                            {
                                ray = getNguiCamera.ScreenPointToRay(Input.mousePosition);

                                if (Physics.Raycast(ray, out hit, distance) == true)
                                {
                                    getTouchInfo(0).setCamera(getNguiCamera);
                                    getTouchInfo(0).setTouchObjectHandle(hit.collider.gameObject);
                                    getTouchInfo(0).setHitPoint(hit.point);

                                    fHit = true;

                                }
                                else
                                {
                                    RaycastHit2D hit2 = Physics2D.Raycast(getNguiCamera.ScreenToWorldPoint(Input.mousePosition), -Vector2.up);
                                    if (hit2)
                                    {
                                        getTouchInfo(0).setCamera(getNguiCamera);
                                        getTouchInfo(0).setTouchObjectHandle(hit2.collider.gameObject);
                                        getTouchInfo(0).setHitPoint(hit2.point);

                                        fHit = true;
                                    }
                                }
                            }

                            // Same UI camera fallback as the touch path; the last active camera
                            // that hits wins.
                            if (fHit == false)
                            {

                                for (int no = 0; no < GameObjectMGR.Instance.getGameObjectCount(GameObjectKind.UICamera); ++no)
                                {

                                    GameObject uiCamera = GameObjectMGR.Instance.getGameObject(GameObjectKind.UICamera, no, true);
                                    if (uiCamera == null || uiCamera.GetComponent<Camera>() == null) continue;
                                    if (uiCamera.activeSelf == false) continue;

                                    ray = uiCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                                    if (Physics.Raycast(ray, out hit, distance) == true)
                                    {

                                        getTouchInfo(0).setCamera(uiCamera.GetComponent<Camera>());
                                        getTouchInfo(0).setTouchObjectHandle(hit.collider.gameObject);
                                        getTouchInfo(0).setHitPoint(hit.point);

                                        fHit = true;

                                    }
                                    else
                                    {
                                        RaycastHit2D hit2 = Physics2D.Raycast(uiCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition), -Vector2.up);
                                        if (hit2)
                                        {
                                            getTouchInfo(0).setCamera(uiCamera.GetComponent<Camera>());
                                            getTouchInfo(0).setTouchObjectHandle(hit2.collider.gameObject);
                                            getTouchInfo(0).setHitPoint(hit2.point);

                                            fHit = true;
                                        }
                                    }
                                }

                                // Main camera last resort, with a 3D ray only. On a miss, slot 0's
                                // handle stays null.
                                if (fHit == false && MainCameraMGR.Instance != null)
                                {

                                    if (MainCameraMGR.Instance.getObject() != null)
                                    {

                                        ray = MainCameraMGR.Instance.getObject().GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                                        hit = new RaycastHit();
                                        if (Physics.Raycast(ray, out hit, distance) == true)
                                        {
                                            getTouchInfo(0).setCamera(MainCameraMGR.Instance.getObject().GetComponent<Camera>());
                                            getTouchInfo(0).setTouchObjectHandle(hit.collider.gameObject);
                                            getTouchInfo(0).setHitPoint(hit.point);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            // Marks this frame as processed for the guard above. It is only reached when the guard
            // did not return.
            frameCount = Time.frameCount;

        }

        /** クリーンアップ処理 */
        public void end()
        {

            // Clears each slot's status and its used flag. Slot objects, IDs and handles are not
            // replaced here.
            for (int idx = 0; idx < touchInfo.Length; ++idx)
            {
                TouchInfo inf = InputSystem.Instance.getTouchInfo(idx);
                if (inf == null) continue;
                // タッチ情報クリア
                inf.statusClear();
                touchUsed[idx] = false;
            }

            // キーステータスクリア
            keyStatus = 0;

            // Dropping the flag here limits an Escape press to being visible until the next
            // update.
            fEscapeKey = false;

        }

    }


}
