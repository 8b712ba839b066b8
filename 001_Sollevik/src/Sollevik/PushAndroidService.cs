using System;

namespace Sollevik
{
#if UNITY_ANDROID
	public class PushAndroidService : IPushService
	{
		public void Register(RemoteNotificationTypes notificationTypes,
			Action<PushToken> onSuccess,
			Action<Error> onError,
			Action<string, System.Collections.Hashtable> onLaunchFromRemoteNotification,
			Action<string, System.Collections.Hashtable> onReceiveRemoteNotification)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				PushHandler.didRegisterEvent += onSuccess;
				PushHandler.didFailEvent += onError;
				PushHandler.didLaunchFromRemoteNotification += onLaunchFromRemoteNotification;
				PushHandler.didReceiveRemoteNotification += onReceiveRemoteNotification;
				Call("register", new object[]{(int)notificationTypes});
			}
		}

		private void Call(string service, object[] args)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.PushService");
			jsc.CallStatic(service, args);
		}
	}
#endif
}
