/*
 * Dispatches authorization results, which arrive as method calls with JSON strings, to static
 * one-shot events. DidAuthorize parses a Session. DidAccountSetting ignores its argument and
 * raises a parameterless event, and DidCancel takes no argument at all. Success paths clear only
 * their own event plus didFailEvent, while cancel and failure clear every event. A missing
 * subscriber is logged and the call ends without clearing anything.
 */
using UnityEngine;
using System;
using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// Authorization handler.
	/// 
	/// iOS/Android共通の認証API返却ハンドラ
	/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
	/// 
	/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
	/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
	/// </summary>
	public class AuthorizationHandler : MonoBehaviour
	{
		public static event Action<Session> didAuthorizeEvent;
		public static event Action didAccountSettingEvent;
		public static event Action didCancelEvent;
		public static event Action<Error> didFailEvent;
		
		/// <summary>
		/// Prepare By iOS/Android Plugin
		/// </summary>
		/// <param name="json">JSON.</param>
		public void DidAuthorize(string json)
		{
			if (didAuthorizeEvent == null)
			{
				Debug.Log("No delegate for DidAuthorize");
				return;
			}
			
			try
			{
				Session session = JsonReader.Deserialize<Session>(json);
				didAuthorizeEvent(session);
			}
			catch (JsonDeserializationException ex)
			{
				this.JsonDeserializationFail(ex);
			}

			didAuthorizeEvent = null;
			didFailEvent = null;
		}

		public void DidAccountSetting(string json)
		{
			if (didAccountSettingEvent == null)
			{
				Debug.Log("No delegate for DidAccountSetting");
				return;
			}
			
			// The json argument is never read, so subscribers receive no data.
			didAccountSettingEvent();

			didAccountSettingEvent = null;
			didFailEvent = null;
		}

		public void DidCancel()
		{
			if (didCancelEvent == null)
			{
				Debug.Log("No delegate for DidCancel");
				return;
			}
			
			didCancelEvent();

			this.RemoveAllDelegates();
		}

		public void DidFail(string json)
		{
			if (didFailEvent == null)
			{
				Debug.Log("No delegate for DidFail");
				return;
			}
			
			try
			{
				Error error = JsonReader.Deserialize<Error>(json);
				didFailEvent(error);
			}
			catch (JsonDeserializationException ex)
			{
				// An error payload that cannot be parsed is still reported, as an Error wrapped
				// around the parse exception.
				didFailEvent(new Error(ex));
			}

			this.RemoveAllDelegates();
		}

		protected void JsonDeserializationFail(Exception e)
		{
			if (didFailEvent == null)
			{
				return;
			}

			didFailEvent(new Error(e));
			this.RemoveAllDelegates();
		}

		protected void RemoveAllDelegates()
		{
			didAuthorizeEvent = null;
			didAccountSettingEvent = null;
			didCancelEvent = null;
			didFailEvent = null;
		}		
	}
}
