/*
 * Makes targetObject follow this component's enabled state, and registers the target once with a
 * ReuseManager found on this object or a parent. Enabling before Start has run does not activate
 * the target.
 */
using UnityEngine;

namespace Effect
{
    public class DestroyGameObject : MonoBehaviour
    {
        /// <summary>
        /// Keeps values saved under the older field name "gameObject".
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("gameObject")]
        public GameObject targetObject;
        [HideInInspector]
        public bool startFlg = false;

        void Start()
        {
            var rm = gameObject.GetComponentInParent<ReuseManager>();
            if (rm != null)
            {
                if (!rm.reuseObjects.Contains(targetObject))
                    rm.reuseObjects.Add(targetObject);
            }
            startFlg = true;
        }

        void OnEnable()
        {
            if (!startFlg)
                return;
            if (targetObject != null)
                targetObject.SetActive(true);
        }

        /// <summary>
        /// Runs even before Start, so the target is deactivated whenever this component is
        /// disabled.
        /// </summary>
        void OnDisable()
        {
            if (targetObject != null)
                targetObject.SetActive(false);
        }
    }
}
