/*
 * Copies the target's position, its rotation, or both onto this object every frame. It disables
 * itself when no target is set at Start or when the target is later destroyed, and re-enabling
 * after Start rebuilds the cached transforms and applies the copy at once.
 */
using UnityEngine;

namespace Effect
{
    public class Constraint : MonoBehaviour
    {
        public bool pos = true;
        public bool rot = false;

        public GameObject targetObj;

        Transform myTransform;
        Transform tTransform;

        private bool startFlg = false;
        // Use this for initialization
        void Start()
        {
            if (targetObj != null)
            {
                myTransform = gameObject.transform;
                tTransform = targetObj.transform;
            }
            else
            {
                enabled = false;
            }
            startFlg = true;
        }

        // Update is called once per frame
        void Update()
        {
            ConstraintMain();
        }

        void ConstraintMain()
        {
            // Unity's overloaded null check is also true for a destroyed target.
            if (!targetObj)
            {
                enabled = false;
                return;
            }

            if (pos)
                myTransform.position = tTransform.position;
            if (rot)
                myTransform.rotation = tTransform.rotation;
        }

        void OnEnable()
        {
            if (!startFlg)
                return;
            if (myTransform == null || tTransform == null)
                Start();
            ConstraintMain();
        }


    }
}
