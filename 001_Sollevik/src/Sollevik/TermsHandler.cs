/*
 * Parses terms status and agreement results into Terms and raises the matching static event. Every
 * outcome, including success, calls RemoveAllDelegates. A status result therefore also drops a
 * pending didAgreeEvent subscriber along with the failure subscriber. A missing subscriber is
 * logged, and the call returns without clearing anything.
 */
using System;
using JsonFx;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Terms handler.
	/// 
	/// iOS/Android共通の規約同意API返却ハンドラ
	/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
	/// 
	/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
	/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
	/// </summary>
	public class TermsHandler : MonoBehaviour
	{
		public static event Action<Terms> didGetStatusEvent;
		public static event Action<Terms> didAgreeEvent;
		public static event Action<Error> didFailEvent;
		
		public void DidGetStatus(string json)
		{
			if (didGetStatusEvent == null)
			{
				Debug.Log ("No delegate for DidGetStatus");
				return;
			}

			try
			{
				Terms model = JsonReader.Deserialize<Terms>(json);

				didGetStatusEvent(model);
			}
			catch (JsonDeserializationException ex)
			{
				this.JsonDeserializationFail(ex);
			}
			
			// Example: subscribe to both status and agree, then a status result arrives. The agree
			// result that follows finds didAgreeEvent null, logs that, and is dropped.
			this.RemoveAllDelegates();
		}

		public void DidAgree(string json)
		{
			if (didAgreeEvent == null)
			{
				Debug.Log ("No delegate for DidAgree");
				return;
			}

			try
			{
				Terms model = JsonReader.Deserialize<Terms>(json);
				
				didAgreeEvent(model);
			}
			catch (JsonDeserializationException ex)
			{
				this.JsonDeserializationFail(ex);
			}
			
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
				// An error payload that cannot be parsed is reported as an Error built from the
				// parse exception.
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
			didGetStatusEvent = null;
			didAgreeEvent = null;
			didFailEvent = null;
		}
	}
}
