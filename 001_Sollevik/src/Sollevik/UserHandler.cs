/*
 * Converts user API results into a User or a ModelList<User> and raises didGetEvent or
 * didGetListEvent once per subscription. Success clears the raised event and didFailEvent but
 * leaves the other success event. DidFail and parse errors report through didFailEvent and clear
 * all three events. A success result with no subscriber is dropped without parsing or logging.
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
/// User handler.
/// 
/// iOS/Android共通を取得するAPI返却ハンドラ
/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
/// 
/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
/// </summary>
public class UserHandler : MonoBehaviour {

	public static event Action<User> didGetEvent;
	public static event Action<ModelList<User>> didGetListEvent;
	public static event Action<Error> didFailEvent;

	/// <summary>
	/// Prepare By iOS/Android Plugin
	/// </summary>
	/// <param name="json">JSON.</param>
	public void DidGet(string json) {
		if (didGetEvent == null)
		{
			return;
		}
		
		try
		{
			User model = JsonReader.Deserialize<User>(json);
			didGetEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		// Reached after either a success or a caught parse failure; after a failure the events are
		// already null.
		didGetEvent = null;
		didFailEvent = null;
	}

	public void DidGetList(string json) {
		if (didGetListEvent == null)
		{
			return;
		}
		
		try
		{
			ModelList<User> models = JsonReader.Deserialize<ModelList<User>>(json);
			didGetListEvent(models);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didGetListEvent = null;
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
			didFailEvent(new Error(ex));
		}

		this.RemoveAllDelegates();
	}

	protected void JsonDeserializationFail(Exception e)
	{
		// With no failure subscriber, the parse exception is not reported anywhere.
		if (didFailEvent == null)
		{
			return;
		}

		didFailEvent(new Error(e));
		this.RemoveAllDelegates();
	}

	protected void RemoveAllDelegates()
	{
		didGetEvent = null;
		didGetListEvent = null;
		didFailEvent = null;
	}
}
}
