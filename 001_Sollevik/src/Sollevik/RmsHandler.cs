/*
 * Handles two kinds of RMS traffic. Results for join, leave and event registration arrive as JSON
 * with a Result flag and go to static one-shot events; a false flag is reported to didFailEvent as
 * an empty Error. Pushed messages arrive through CallBack and are routed by channel and event name
 * to callbacks stored with RegisterEvent. Those callbacks persist across requests, because
 * RemoveAllDelegates does not touch them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JsonFx;

namespace Sollevik
{

/// <summary>
/// Rms handler.
/// 
/// iOS/Android共通のRMS関連API返却ハンドラ
/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
/// </summary>
public class RmsHandler : MonoBehaviour {
	
	private class CallbackParams 
	{
		[JsonName("channel")]
		public string Channel { get; set; }
		[JsonName("event")]
		public string Event { get; set; }
		[JsonName("params")]
		public Hashtable Params { get; set; }
	}
	/// <summary>
	/// Two-level table from channel to event name to callback, where each channel and event pair
	/// holds one callback.
	/// </summary>
	private class CallbackEvents 
	{
		private Dictionary<string, Dictionary<string, Action<Hashtable>>> callbacks = new Dictionary<string, Dictionary<string, Action<Hashtable>>>();
		private Dictionary<string, Action<Hashtable>> ChannelEvents(string channel) 
		{
			// Creates the channel's inner table on first use, so even a lookup from CallEvent for
			// an unknown channel leaves an empty entry behind.
			if (!callbacks.ContainsKey(channel)) {
				callbacks[channel] = new Dictionary<string, Action<Hashtable>>();
			}
			return callbacks[channel];
		}

		public void CallEvent(string channel, string eventName, Hashtable argment)
		{
			Dictionary<string, Action<Hashtable>> events = ChannelEvents(channel);
			// An event with no stored callback is ignored without any message.
			if (events.ContainsKey(eventName)) {
				events[eventName](argment);
			}
		}

		public void PutEvent(string channel, string eventName, Action<Hashtable> callback) 
		{
			Dictionary<string, Action<Hashtable>> events = ChannelEvents(channel);
			// Assignment replaces any earlier callback for the same pair rather than adding to it.
			events[eventName] = callback;
		}
	}

	public static event Action<RmsResult> didJoinToEvent;
	public static event Action<RmsResult> didLeaveFromEvent;
	public static event Action<RmsResult> didRegisterEvent;
	public static event Action<Error> didFailEvent;
	private static CallbackEvents callBackEvents = new CallbackEvents();

	public static void RegisterEvent(string channel, string eventName, Action<Hashtable> callback)
	{
		callBackEvents.PutEvent(channel, eventName, callback);
	}

	/// <summary>
	/// Prepare By iOS/Android Plugin
	/// </summary>
	/// <param name="json">JSON.</param>
	public void DidJoinTo(string json) {
		if (didJoinToEvent == null)
		{
			return;
		}
		
		try
		{
			RmsResult model = JsonReader.Deserialize<RmsResult>(json);
			// A false Result means failure, and the Error passed on carries no details from the
			// JSON.
			if(model.Result) {
				didJoinToEvent(model);
			}else{
				didFailEvent(new Error());
			}
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		// Example: with join and register both pending, a join result clears didJoinToEvent but
		// keeps didFailEvent. The register result clears it later.
		didJoinToEvent = null;
		// Another request still waiting keeps the error subscribers.
		if (didLeaveFromEvent == null && didRegisterEvent == null) didFailEvent = null;
	}

	public void DidLeaveFrom(string json) {
		if (didLeaveFromEvent == null)
		{
			return;
		}
		
		try
		{
			RmsResult model = JsonReader.Deserialize<RmsResult>(json);
			if(model.Result) {
				didLeaveFromEvent(model);
			}else{
				didFailEvent(new Error());
			}
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didLeaveFromEvent = null;
		if (didJoinToEvent == null && didRegisterEvent == null) didFailEvent = null;
	}

	public void DidRegisterEvent(string json) {
		if (didRegisterEvent == null)
		{
			return;
		}
		
		try
		{
			RmsResult model = JsonReader.Deserialize<RmsResult>(json);
			if(model.Result) {
				didRegisterEvent(model);
			}else{
				didFailEvent(new Error());
			}
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didRegisterEvent = null;
		if (didJoinToEvent == null && didLeaveFromEvent == null) didFailEvent = null;
	}

	/// <summary>
	/// Like the other handlers, failure here clears the events after reporting.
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
		catch (JsonDeserializationException ex)
		{
			didFailEvent(new Error(ex));
		}

		RemoveAllDelegates();
	}

	public void CallBack(string json) {
		CallbackParams model = JsonReader.Deserialize<CallbackParams>(json);
		callBackEvents.CallEvent(model.Channel, model.Event, model.Params);
	}

	protected void JsonDeserializationFail(Exception e)
	{
		if (didFailEvent == null)
		{
			return;
		}

		// Unlike the other handlers, this method clears no events. The calling method's trailing
		// lines decide whether didFailEvent survives.
		didFailEvent(new Error(e));
	}

	protected void RemoveAllDelegates()
	{
		didJoinToEvent = null;
		didLeaveFromEvent = null;
		didRegisterEvent = null;
		didFailEvent = null;
	}
	
}
}
