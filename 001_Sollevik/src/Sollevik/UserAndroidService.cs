using System;

namespace Sollevik
{
#if UNITY_ANDROID
	public class UserAndroidService : IUserService
	{
		public void Get(string guid, Action<User> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				UserHandler.didGetEvent += onSuccess;
				UserHandler.didFailEvent += onError;
				Call("get", new object[]{guid});
			}
		}

		public void GetList(string[] guids, Action<ModelList<User>> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				UserHandler.didGetListEvent += onSuccess;
				UserHandler.didFailEvent += onError;
				Call("getList", new object[]{guids});
			}
		}

		private void Call(string service, object[] args)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.UserService");
			jsc.CallStatic(service, args);
		}
	}
#endif
}
