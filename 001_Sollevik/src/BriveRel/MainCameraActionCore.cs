/*
 * A MonoBehaviour that, on Start, creates a CameraControl of the chosen camType for its own
 * GameObject and registers it with MainCameraMGR. It then copies its inspector fields into that
 * control one setter at a time: flick behaviour, area and roll limits, touch action and target,
 * following object and slide pad. After Start the control is left inactive. If createInstance
 * returns null, nothing is registered or configured.
 */
using UnityEngine;

namespace BriveRel
{
    public class MainCameraActionCore : MonoBehaviour
    {
        public string[] touchTargetNames = { "Item", "Charactor", "Ground" };
        public string[] touchCheckNames = { "TAP", "DOUBLE TAP", "DRAG ", "FLICK", "SRIDE", "PRESS", "RELESE" };
        public string[] flickDirectionNames = { "Holizontal", "Vertical" };
        public CameraControlType camType;
        public bool camScrPublic = true;
        public bool camAnglePublic = true;
        public float camDistance = 3.0f;
        public Vector3 camParam = new Vector3(0.0f, 0.0f, 0.0f);
        public bool timeFixed = true;
        public float camCtrlSpeed = 1.0f;
        public int touchTarget = 0;
        public int touchAction = 0;
        public bool flickDependence = false;
        public float flickCoefficient = 1.0f;
        public int flickDirection = 0;
        public float flickMoveDistance = 0.0f;
        public float flickRollDistance = 0.0f;
        public float flickAttenuation = 0.0f;
        public bool areaLimit = false;
        public Vector3 maximunLimit = new Vector3(10.0f, 10.0f, 0.0f);
        public Vector3 minimunLimit = new Vector3(-10.0f, -10.0f, 0.0f);
        public Vector3 rollMaximunLimit = new Vector3(0.0f, 0.0f, 0.0f);
        public Vector3 rollMinimunLimit = new Vector3(0.0f, 0.0f, 0.0f);
        public bool rollLimit = false;
        public bool camPosYPublic = false;
        public bool fStop = false;
        public bool fTailingObjectPosPublic = true;
        public bool fTailingObjectAngPublic = false;
        public Vector3 tailingVec = new Vector3(0, 0, 0);
        // タイリングオブジェクト
        public GameObject tailingObject;
        public Vector3 tailingObjectDirectional = new Vector3(0, 0, 0);
        public bool sridePad = false;

        /// <summary>
        /// Holds the control created in Start. It stays null if creation fails.
        /// </summary>
        CameraControl camCtrl;

        void Start()
        {

            // カメラコントロール生成
            camCtrl = CameraControl.createInstance(this.gameObject, camType);

            // Every registration and setter call below depends on a non-null control.
            if (camCtrl != null)
            {

                // Registration happens before any setter, so the manager holds the same object
                // that the following calls configure.
                MainCameraMGR.Instance.setCameraCtrl(camCtrl);

                // CAMERA SET
                camCtrl.setChangeParam(camParam);

                // 時間設定
                camCtrl.setTimeFixedControlSpeed(timeFixed);

                // 速度設定
                camCtrl.setSpeed(camCtrlSpeed, timeFixed);

                // スクリーンパブリック設定
                camCtrl.setScreenPublic(camScrPublic);

                // 角度パブリック設定
                camCtrl.setAnglePublic(camAnglePublic);

                // 個別カメラ距離設定
                camCtrl.setDistance(camDistance);

                // Y軸固定カメラ設定
                camCtrl.setPublicPositionY(camPosYPublic);

                // フリック依存設定
                camCtrl.setDependence(flickDependence);

                // カメラ移動距離
                camCtrl.setMoveDistance(flickMoveDistance);

                // カメラ回転距離
                camCtrl.setRollDistance(flickRollDistance);

                // フリックカメラ移動方向
                camCtrl.setDirection(flickDirection);

                // フリック係数
                camCtrl.setCoefficient(flickCoefficient);

                // フリック減衰設定
                camCtrl.setAttenuation(flickAttenuation);

                // エリア制限
                camCtrl.setAreaLimit(areaLimit);
                // The bounds are passed even when areaLimit is false. By default they are ±10 on x
                // and y and 0 on z.
                camCtrl.setMaximunLimit(maximunLimit);
                camCtrl.setMinimunLimit(minimunLimit);

                // 回転制限
                camCtrl.setRollLimit(rollLimit);
                // The roll bounds default to zero vectors, so turning on rollLimit without setting
                // them passes zero limits.
                camCtrl.setRollMaximunLimit(rollMaximunLimit);
                camCtrl.setRollMinimunLimit(rollMinimunLimit);

                // OBJ or GROUND
                camCtrl.setTouchAction(touchAction);

                // カメラ対象指定
                camCtrl.setTouchTarget(touchTarget);

                // カメラ有効設定
                camCtrl.setActive(false);

                // 停止設定
                camCtrl.setStop(fStop);

                // 追尾オブジェクト
                camCtrl.setTailingObject(tailingObject);

                // タイリングベクトル
                camCtrl.setTailingVector(tailingVec);

                // タイリングオブジェクトポジションパブリック設定
                camCtrl.setTailingObjectPosPublic(fTailingObjectPosPublic);

                // タイリングオブジェクトアングルパブリック設定
                camCtrl.setTailingObjectAngPublic(fTailingObjectAngPublic);

                // タイリングオブジェクト方向ベクトル
                // この値の方向からカメラは来ます
                camCtrl.setTailingObjectDirectional(tailingObjectDirectional);

                // カメラに追従するスライドパッド設定
                camCtrl.setSridePad(sridePad);

            }
        }
    }

}
