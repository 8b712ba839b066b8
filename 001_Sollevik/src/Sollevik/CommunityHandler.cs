/*
 * Relays community results to two static one-shot events. DidOpen raises didOpenEvent with an
 * empty Model, and DidFail parses an Error. Both methods clear both events after raising, so each
 * subscription sees at most one result.
 */
using UnityEngine;
using System;
using JsonFx;

namespace Sollevik
{
/// <summary>
/// Community handler.
/// 
/// iOS/Android共通のコミュニティ関連API返却ハンドラ
/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
/// 
/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
/// </summary>
public class CommunityHandler : MonoBehaviour {

	public static event Action<Model> didOpenEvent;
	public static event Action<Error> didFailEvent;
	

	/// <summary>
	/// Prepare By iOS/Android Plugin
	/// </summary>
	/// <param name="json">JSON.</param>
	public void DidOpen(string json) {
		if (didOpenEvent == null)
		{
			return;
		}
		// 文字つかってないので現在はmodelつくってない
		didOpenEvent(new Model());
		
		didOpenEvent = null;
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
		catch (JsonDeserializationException ex)
		{
			// If the error JSON does not parse, the parse exception itself is wrapped and reported
			// instead.
			didFailEvent(new Error(ex));
		}
		
		didOpenEvent = null;
		didFailEvent = null;
	}
	

}
}
