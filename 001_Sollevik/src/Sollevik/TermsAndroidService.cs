/*
 * Forwards terms-of-service requests to a Java class through static AndroidJavaClass calls. It
 * first adds the caller's callbacks to TermsHandler's static events, so the result can be
 * delivered back through them.
 */
using System;
using UnityEngine;

namespace Sollevik
{
    public class TermsAndroidService : ITermsService
    {
    	public void GetStatus(Action<Terms> onSuccess, Action<Error> onError)
        {
			if(Application.platform == RuntimePlatform.Android)
            {
			// Callbacks are registered before the Java call is made; off Android, nothing is
			// registered or called.
			TermsHandler.didGetStatusEvent += onSuccess;
			TermsHandler.didFailEvent += onError;
                Call("getStatus", new object[]{});
            }
        }
		public void Agree(Action<Terms> onSuccess, Action<Error> onError)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				TermsHandler.didAgreeEvent += onSuccess;
				TermsHandler.didFailEvent += onError;
                Call("agree", new object[]{});
			}
		}
		/// <summary>
		/// The four flags go positionally to the same Java method as the no-argument Agree, so
		/// their order must match the Java side.
		/// </summary>
		public void Agree(bool usepolicy, bool tradelaw, bool currency, bool privacypolicy, Action<Terms> onSuccess, Action<Error> onError)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				TermsHandler.didAgreeEvent += onSuccess;
				TermsHandler.didFailEvent += onError;
                Call("agree", new object[]{usepolicy, tradelaw, currency, privacypolicy});
			}
		}

		/// <summary>
		/// Unlike the other methods, this one skips the platform check and registers no callbacks.
		/// </summary>
		public void ShowTerms()
        {
            Call("showTerms", new object[]{});
        }
        
        private void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            var jsc = new AndroidJavaClass("jp.sollevik.sdk.unity.services.TermsService");
            jsc.CallStatic(service, args);
        }
    }
}
