namespace Sollevik
{
#if UNITY_ANDROID
	public class WebViewAndroidService : IWebViewService
	{
		public void Open(string id, string url)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				Call("open", new object[]{id, url});
			}
		}

		public void Close(string id)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				Call("close", new object[]{id});
			}
		}

		private void Call(string service, object[] args)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.WebViewService");
			jsc.CallStatic(service, args);
		}
	}
#endif
}
