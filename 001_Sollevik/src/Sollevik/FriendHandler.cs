/*
 * Maps friend API results from JSON onto Friend, Delete and ModelList<Friend> models and raises
 * the matching static event once. Add, get, remove and list share one pattern: skip when nobody
 * listens, parse and raise, then clear the raised event together with didFailEvent. Parse errors
 * go through JsonDeserializationFail, which reports an Error and clears all five events. The
 * trailing clear lines then act on events that are already null.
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
/// Friends hamdler.
/// 
/// iOS/Android共通のフレンド関連API返却ハンドラ
/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
/// 
/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
/// </summary>
public class FriendHandler : MonoBehaviour {

	public static event Action<Friend> didAddEvent;
	public static event Action<Friend> didGetEvent;
	public static event Action<Delete> didRemoveEvent;
	public static event Action<ModelList<Friend>> didGetListEvent;
	public static event Action<Error> didFailEvent;

	/// <summary>
	/// Prepare By iOS/Android Plugin
	/// </summary>
	/// <param name="json">JSON.</param>
	public void DidAdd(string json) {
		// With no subscriber the JSON is not parsed and the result is dropped. didFailEvent stays
		// set for any other pending request.
		if (didAddEvent == null)
		{
			return;
		}
		
		try
		{
			Friend model = JsonReader.Deserialize<Friend>(json);
			didAddEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didAddEvent = null;
		didFailEvent = null;
	}

	public void DidGet(string json) {
		if (didGetEvent == null)
		{
			return;
		}
		
		try
		{
			Friend model = JsonReader.Deserialize<Friend>(json);
			didGetEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didGetEvent = null;
		didFailEvent = null;
	}

	public void DidRemove(string json) {
		if (didRemoveEvent == null)
		{
			return;
		}
		
		try
		{
			// A removal is reported as a Delete model rather than a Friend.
			Delete model = JsonReader.Deserialize<Delete>(json);
			didRemoveEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didRemoveEvent = null;
		didFailEvent = null;
	}

	public void DidGetList(string json) {
		if (didGetListEvent == null)
		{
			return;
		}
		
		try
		{
			ModelList<Friend> models = JsonReader.Deserialize<ModelList<Friend>>(json);
			didGetListEvent(models);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didGetListEvent = null;
		didFailEvent = null;
	}

	/// <summary>
	/// Failure clears events through RemoveAllDelegates.
	/// </summary>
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
			didFailEvent(new Error(ex));
		}

		this.RemoveAllDelegates();
	}

	protected void JsonDeserializationFail(Exception e)
	{
		// Without a failure subscriber the parse exception goes unreported and nothing is cleared
		// here. The calling method still clears its own event and didFailEvent.
		if (didFailEvent == null)
		{
			return;
		}

		didFailEvent(new Error(e));
		this.RemoveAllDelegates();
	}

	/// <summary>
	/// Clears every event subscription.
	/// </summary>
	protected void RemoveAllDelegates()
	{
		didAddEvent = null;
		didGetEvent = null;
		didRemoveEvent = null;
		didGetListEvent = null;
		didFailEvent = null;
	}
}
}
