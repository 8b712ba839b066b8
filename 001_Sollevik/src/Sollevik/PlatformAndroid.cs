using System;
using System.Collections.Generic;

namespace Sollevik
{
#if UNITY_ANDROID
	public class PlatformAndroid : IPlatform
	{
		public void Init()
		{
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				var jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.Platform");
				jsc.CallStatic("init");
			}
		}

		public Session GetSession()
		{
			Session session = null;
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				var jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.Platform");
				string json = jsc.CallStatic<string>("getSession");
				try
				{
					if (!string.IsNullOrEmpty(json))
					{
						session = JsonFx.JsonReader.Deserialize<Session>(json);
					}
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogError(e.StackTrace);
				}
			}
			return session;
		}

		public string GetGuid()
		{
			string guid = null;
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				var jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.Platform");
				guid = jsc.CallStatic<string>("getGuid");
			}
			return guid;
		}

		public string GetLanguage()
		{
			string language = null;
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				var jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.Platform");
				language = jsc.CallStatic<string>("getLanguage");
			}
			return language;
		}

		public string GetStore()
		{
			string store = null;
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				var jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.Platform");
				store = jsc.CallStatic<string>("getStore");
			}
			return store;
		}

		public string GetAppVersion()
		{
			string appVersion = null;
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				var jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.Platform");
				appVersion = jsc.CallStatic<string>("getAppVersion");
			}
			return appVersion;
		}
		
		public string GetCountry()
		{
			string country = null;
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				var jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.Platform");
				country = jsc.CallStatic<string>("getCountry");
			}
			return country;
		}

		public void hasPermission(Permission[] permissions, Action<PermissionRequest[]> onResult)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				PermissionHandler.didCheck += onResult;
				var perms = new List<string>();
				foreach(Permission p in permissions)
				{
					perms.Add("android.permission." + p.ToString());
				}
				UnityEngine.Debug.Log(perms);
				UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.PermissionService");
				jsc.CallStatic("hasPermission", new object[]{perms.ToArray()});
			}
		}

		public void requestPermission(Permission[] permissions, Action<PermissionRequest> onSuccess )
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				PermissionHandler.clearDelegate();
				PermissionHandler.didRequest += onSuccess;
				var perms = new List<string>();
				foreach(Permission p in permissions)
				{
					perms.Add("android.permission." + p.ToString());
				}
				UnityEngine.Debug.Log("request permissions");
				foreach(string perm in perms)
				{
					UnityEngine.Debug.Log(perm);
				}
				UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.PermissionService");
				jsc.CallStatic("requestPermission", new object[]{perms.ToArray()});
			}
		}
	}
#endif
}
