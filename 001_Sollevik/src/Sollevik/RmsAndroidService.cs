using System;
using System.Collections;

namespace Sollevik
{
#if UNITY_ANDROID
	public class RmsAndroidService : IRmsService
	{
		public void JoinTo(string channel, Action<RmsResult> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				RmsHandler.didJoinToEvent += onSuccess;
				RmsHandler.didFailEvent += onError;
				Call("joinTo", new object[]{channel});
			}
		}

		public void LeaveFrom(string channel, Action<RmsResult> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				RmsHandler.didLeaveFromEvent += onSuccess;
				RmsHandler.didFailEvent += onError;
				Call("leaveFrom", new object[]{channel});
			}
		}

		public void RegisterEvent(string channel, string eventName, Action<RmsResult> onSuccess, Action<Error> onError, Action<Hashtable> callback)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				RmsHandler.didRegisterEvent += onSuccess;
				RmsHandler.didFailEvent += onError;
				RmsHandler.RegisterEvent(channel, eventName, callback);
				Call("registerEvent", new object[]{channel, eventName});
			}
		}
		
		private void Call(string service, object[] args)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.RmsService");
			jsc.CallStatic(service, args);
		}
	}
#endif
}
