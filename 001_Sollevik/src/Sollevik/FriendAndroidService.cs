using System;

namespace Sollevik
{
#if UNITY_ANDROID
	public class FriendAndroidService : IFriendService
	{
		public void Add(string friendId, Action<Friend> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				FriendHandler.didAddEvent += onSuccess;
				FriendHandler.didFailEvent += onError;
				Call("add", new object[]{friendId});
			}
		}

		public void Get(string friendId, Action<Friend> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				FriendHandler.didGetEvent += onSuccess;
				FriendHandler.didFailEvent += onError;
				Call("get", new object[]{friendId});
			}
		}

		public void Remove(string friendId, Action<Delete> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				FriendHandler.didRemoveEvent += onSuccess;
				FriendHandler.didFailEvent += onError;
				Call("remove", new object[]{friendId});
			}
		}

		public void GetList(string guid, int limit, int offset, string filter, Action<ModelList<Friend>> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				FriendHandler.didGetListEvent += onSuccess;
				FriendHandler.didFailEvent += onError;
				Call("getList", new object[]{guid, limit, offset, filter});
			}
		}

		private void Call(string service, object[] args)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.FriendService");
			jsc.CallStatic(service, args);
		}
	}
#endif
}
