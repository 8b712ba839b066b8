/*
 * Receives push registration results and remote notifications as JSON strings and forwards them to
 * static events. Registration uses the one-shot didRegisterEvent and didFailEvent, and any
 * register or failure result clears both. The notification events use custom accessors that keep
 * one subscriber at a time. A launch notification that arrives before anyone subscribes is held
 * and replayed to the next subscriber.
 */
using System;
using System.Collections;
using UnityEngine;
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
/// Push handler.
/// 
/// iOS/Android共通のプッシュ通知API返却ハンドラ
/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
/// </summary>
public class PushHandler : MonoBehaviour {

	/// <summary>
	/// Shape of a notification JSON object: a message string and a payload table, read from the
	/// keys message and payload.
	/// </summary>
	private class ReceivedRemoteNotification
	{
		[JsonName("message")]
		public string message { get; set; }
		[JsonName("payload")]
		public Hashtable payload { get; set; }
	}

	public static event Action<PushToken> didRegisterEvent;
	public static event Action<Error> didFailEvent;
	/// <summary>
	/// Holds only the latest unclaimed launch notification. A second one that arrives before any
	/// subscriber overwrites the first.
	/// </summary>
	private static ReceivedRemoteNotification launchRemoteNotification = null;
	private static event Action<string, Hashtable> _didLaunchFromRemoteNotification;
	public static event Action<string, Hashtable> didLaunchFromRemoteNotification
	{
		add 
		{
			// Resetting to null first makes each add replace the previous subscriber instead of
			// joining it.
			_didLaunchFromRemoteNotification = null;
			_didLaunchFromRemoteNotification += value;
			if (launchRemoteNotification != null) {
				_didLaunchFromRemoteNotification(launchRemoteNotification.message, launchRemoteNotification.payload);
				// Clearing after the replay means a cached launch notification is delivered once
				// only.
				launchRemoteNotification = null;
			}
		}
		remove
		{
			_didLaunchFromRemoteNotification -= value;
		}
	}
	private static event Action<string, Hashtable> _didReceiveRemoteNotification;
	public static event Action<string, Hashtable> didReceiveRemoteNotification
	{
		add 
		{
			_didReceiveRemoteNotification = null;
			_didReceiveRemoteNotification += value;
		}
		remove
		{
			_didReceiveRemoteNotification -= value;
		}
	}


	public void DidRegister(string json) {
		if (didRegisterEvent == null)
		{
			return;
		}

		try
		{
			PushToken model = JsonReader.Deserialize<PushToken>(json);
			didRegisterEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		this.RemoveAllDelegates();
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
			didFailEvent(new Error(ex));
		}

		this.RemoveAllDelegates();
	}

	public void DidLaunchFromRemoteNotification(string json) {
		ReceivedRemoteNotification model = JsonReader.Deserialize<ReceivedRemoteNotification>(json);
		// Unlike the received case, this method parses before checking for a subscriber, because
		// the model must be kept for a later replay.
		if (_didLaunchFromRemoteNotification == null) {
			launchRemoteNotification = model;
		} else {
			_didLaunchFromRemoteNotification(model.message, model.payload);
		}
	}

	public void DidReceiveRemoteNotification(string json) {
		if (_didReceiveRemoteNotification == null) {
			return;
		}
		ReceivedRemoteNotification model = JsonReader.Deserialize<ReceivedRemoteNotification>(json);
		_didReceiveRemoteNotification(model.message, model.payload);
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
		didRegisterEvent = null;
		didFailEvent = null;
	}
}
}
