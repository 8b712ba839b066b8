/*
 * Turns JSON strings for app profile results into typed models and hands them to static event
 * subscribers. Each success method returns at once when its event has no subscriber. Otherwise it
 * parses the JSON, raises the event, then clears that event and didFailEvent, so each subscription
 * serves one result. A parse failure is sent to didFailEvent as an Error and clears every event,
 * and DidFail does the same for error payloads. Because the events are static, every instance of
 * this component shares the same subscriptions.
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
/// App profiles handler.
/// 
/// iOS/Android共通のAPIプロファイル返却ハンドラ
/// ネイティブ側（iOS/Android側）からのコールバックメソッドになる
/// 
/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
/// </summary>
public class AppProfilesHandler : MonoBehaviour {


	public static event Action<AppProfile> didGetEvent;
	public static event Action<ModelList<AppProfile>> didGetListEvent;
	public static event Action<AppProfile> didUpdateEvent;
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
			AppProfile model = JsonReader.Deserialize<AppProfile>(json);
			didGetEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		// Only this event and the failure event are cleared. For example, with didGetEvent and
		// didGetListEvent both subscribed, DidGet leaves didGetListEvent set but with no failure
		// subscriber.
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
			ModelList<AppProfile> models = JsonReader.Deserialize<ModelList<AppProfile>>(json);
			didGetListEvent(models);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didGetListEvent = null;
		didFailEvent = null;
	}

	public void DidUpdate(string json) {
		if (didUpdateEvent == null)
		{
			return;
		}

		try
		{
			AppProfile model = JsonReader.Deserialize<AppProfile>(json);
			didUpdateEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didUpdateEvent = null;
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
		didUpdateEvent = null;
		didFailEvent = null;
	}
}
}
