using System;

namespace Sollevik
{
#if UNITY_ANDROID
	public class SnsAndroidService : ISnsService
	{
		public void ConnectedProviders(Action<ModelList<UserSNS>> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didConnectedProvidersEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("getConnectedProviders");
			}
		}
		
		public void ConnectToFacebook(Action<Model> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didConnectToFacebookEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("connectToFacebook");
			}
		}
		
		public void ConnectToTwitter(Action<Model> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didConnectToTwitterEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("connectToTwitter");
			}
		}
		
		public void DisconnectFacebook(Action<Delete> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didDisconnectFacebookEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("disconnectFacebook");
			}
		}
		
		public void DisconnectTwitter(Action<Delete> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didDisconnectTwitterEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("disconnectTwitter");
			}
		}
		
		public void GetFacebookInfo(Action<UserSNS> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didGetFacebookInfoEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("getFacebookInfo");
			}
		}
		
		public void GetTwitterInfo(Action<UserSNS> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didGetTwitterInfoEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("getTwitterInfo");
			}
		}

		public void PostToFacebook(string message, Action<Model> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didPostToFacebookEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("postToFacebook", new object[]{message});
			}
		}

		public void PostToTwitter(string message, Action<Model> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didPostToTwitterEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("postToTwitter", new object[]{message});
			}
		}

		public void PostToFacebook(PostFacebook post, Action<Model> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didPostToFacebookEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("postToFacebook", new object[]{
					post.message,
					post.link,
					post.picture,
					post.name,
					post.caption,
					post.description,
					post.actions,
					post.place,
					post.tags,
					post.privacy,
					post.objectAttachment
				});
			}
		}
		
		public void PostToTwitter(PostTwitter post, Action<Model> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				SnsHandler.didPostToTwitterEvent += onSuccess;
				SnsHandler.didFailEvent += onError;
				Call("postToTwitter", new object[]{
					post.status,
					post.inReplyId,
					post.possiblySensitive,
					post.lat,
					post.lng,
					post.placeId,
					post.displayCoordinates,
					post.trimUser,
					post.mediaIds
				});
			}
		}

		private void Call(string service, object[] args)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.SnsService");
			jsc.CallStatic(service, args);
		}
		
		private void Call(string service)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.SnsService");
			jsc.CallStatic(service);
		}
	}
#endif
}
