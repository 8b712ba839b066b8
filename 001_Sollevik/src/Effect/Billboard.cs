/*
 * Turns the object every frame to face a reference transform, in the way chosen by the facing
 * mode, and then forces its roll to zero. Start picks the reference in this order: Obj if it is
 * set, else the effect component's camera, else the main camera. OnEnable does nothing before the
 * first Start; after that it rebuilds missing references and applies the rotation at once.
 */
using UnityEngine;

namespace Effect
{
    public class Billboard : MonoBehaviour
    {
        public enum CameraFacingMode
        {
            BillBoard,
            Horizontal,
            Vertical,
            Never,
            Y_only,
        };

        public GameObject Obj;
        public CameraFacingMode billboarding = CameraFacingMode.BillBoard;
        public bool Z_flip;

        Transform mainCamTransform;

        private Transform myTransform;
        private Vector3 lookAtVector;
        public Xft.XffectComponent xffectComponent;
        /// <summary>
        /// Null when no effect component is assigned, which makes Start fall back to Camera.main.
        /// </summary>
        public Camera MyCamera
        {
            get
            {
                if (xffectComponent != null)
                    return xffectComponent.MyCamera;
                else
                    return null;
            }
        }

        private bool startFlg = false;

        void Start()
        {
            if (Obj == null)
            {
                if (MyCamera != null)
                    mainCamTransform = MyCamera.transform;
                else
                {
                    mainCamTransform = Camera.main.transform;
                }
            }
            else
                mainCamTransform = Obj.transform;


            myTransform = transform;
            startFlg = true;
        }

        void Update()
        {
            Camera_BillboardingMode();
        }

        void Camera_BillboardingMode()
        {
            if (myTransform == null || mainCamTransform == null)
                return;

            // LookAt aims at the point mirrored through the camera, so the forward axis points
            // toward the camera. With the object at (0,0,0) and the camera at (0,0,10), the offset
            // is (0,0,-10), the target is (0,0,20), and forward is +z.
            lookAtVector = myTransform.position - mainCamTransform.position;
            switch (billboarding)
            {
                case CameraFacingMode.BillBoard:
                    myTransform.LookAt(mainCamTransform.position - lookAtVector);
                    break;
                case CameraFacingMode.Horizontal:
                    lookAtVector.x = lookAtVector.z = 0.0f;
                    myTransform.LookAt(mainCamTransform.position - lookAtVector);

                    break;
                case CameraFacingMode.Vertical:
                    lookAtVector.y = lookAtVector.z = 0.0f;
                    myTransform.LookAt(mainCamTransform.position - lookAtVector);
                    break;
                case CameraFacingMode.Y_only:
                    myTransform.LookAt(mainCamTransform.position - lookAtVector);
                    // Keeps only the yaw of the full look rotation.
                    myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
                    break;
            }
            // Z_flip negates pitch and turns the object 180 degrees about Y; both branches zero
            // the roll.
            if (Z_flip)
                myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x * -1, myTransform.eulerAngles.y + 180, 0);
            else
                myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, 0);
        }

        void OnEnable()
        {
            if (!startFlg)
                return;
            if (myTransform == null || mainCamTransform == null)
                Start();
            Camera_BillboardingMode();
        }

    }
}
