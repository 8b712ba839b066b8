using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace Yahoo.GamePlatform
{
    /**
     * This is a Unity MonoBehavior script which will attach onto the GameObject when the game initialized.
     * It dispatches the queued callbacks of the native RALLARIX library on every frame.
     */
    internal class PlatformService : MonoBehaviour
    {

	private static bool isPlaying = true;
        internal static GameObject object_ = null; //The GameObject will be attached
        internal static PlatformService service_ = null; //The current instance of the Service
        internal static volatile int queuedCallbackCount_ = 0;

	private static PlatformService Service {
            get {
                // Both fields are checked because Unity treats a destroyed object as null, so a
                // scene teardown rebuilds the holder and its component.
                if (service_ == null || object_ == null)
                {
                    if (object_ == null)
                    {
                        object_ = new GameObject("YahooGameService");
                    }
		    // The assignment records the play state. DontDestroyOnLoad is applied only in play
		    // mode, so the object then survives scene loads.
		    if ((isPlaying = Application.isPlaying) == true) {
                        DontDestroyOnLoad(object_);  
		    }
                    service_ = object_.AddComponent<PlatformService>();
                }
                return service_ ;
            }
        }
        internal static void Initialize()
        {
            if (Service == null) {
                throw new System.NotSupportedException();
            }

            // This counts one outstanding callback, so Update calls into the native side at least
            // once after startup.
            queuedCallbackCount_++;
        }
	void Update () {
            // bail out if there isn't any callback from RALLARIX events
	    if (queuedCallbackCount_ == 0) {
		return;
            }

            // Invoke the queued RALLARIX callback events.
            int handled = RALLARIXInvokeCallback();

            // Reduce the count of invoked callback messages.
            queuedCallbackCount_ -= handled;
        }
        /// <summary>
        /// The return value is the number of callbacks run in this call, and Update subtracts it
        /// from the count.
        /// </summary>
        [DllImport("ygpsdk", EntryPoint = "RALLARIX_InvokeCallback")]
	private static extern int RALLARIXInvokeCallback();
    }
}
