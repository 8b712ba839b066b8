/*
 * Parses inherit-code results for two operations, create-with-password and reset-password, both
 * into InheritCode, and raises the matching static event. Each subscription is used once. After
 * raising, the method clears its own event and didFailEvent but leaves the other operation's
 * success subscriber in place. DidFail and JSON parse failures report an Error through
 * didFailEvent and then clear all three events.
 */
using UnityEngine;
using System;
using JsonFx;

/*
* API Profileに対する
* クライアント→サーバー 命令
* も兼ねているので、ドキュメントで命令の場合と実行結果の場合の区別をしっかりと入れないと
* かなり混乱しやすくなるので注意しよう。
*/

namespace Sollevik
{
/// <summary>
/// Inherit code handler.
/// 
/// iOS/Android共通の引き継ぎコード関連API返却ハンドラ
/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
/// 
/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
/// </summary>
public class InheritCodeHandler : MonoBehaviour {

	public static event Action<InheritCode> didCreateWithPasswordEvent;
	public static event Action<InheritCode> didResetPasswordEvent;
	public static event Action<Error> didFailEvent;
	
	/// <summary>
	/// Prepare By iOS/Android Plugin
	/// </summary>
	/// <param name="json">JSON.</param>
	public void DidCreateWithPassword(string json) {
		if (didCreateWithPasswordEvent == null)
		{
			return;
		}
		
		try
		{
			InheritCode model = JsonReader.Deserialize<InheritCode>(json);
			didCreateWithPasswordEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		// Example: with both operations pending, a create result clears didCreateWithPasswordEvent
		// and didFailEvent. A later reset failure then finds no subscriber and is only logged by
		// DidFail.
		didCreateWithPasswordEvent = null;
		didFailEvent = null;
	}

	public void DidResetPassword(string json) {
		if (didResetPasswordEvent == null)
		{
			return;
		}
		
		try
		{
			InheritCode model = JsonReader.Deserialize<InheritCode>(json);
			didResetPasswordEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didResetPasswordEvent = null;
		didFailEvent = null;
	}

	public void DidFail(string json) {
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
		catch(JsonDeserializationException ex)
		{
			// A malformed error payload is not lost, because the parse exception becomes the
			// reported Error.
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
		didCreateWithPasswordEvent = null;
		didResetPasswordEvent = null;
		didFailEvent = null;
	}
}
}
