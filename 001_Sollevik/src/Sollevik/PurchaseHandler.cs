/*
 * Subscribers set the static events before a request; each reply string is parsed with JsonFx and
 * passed to its event. A success reply clears its own event and didFailEvent, leaving the other
 * success event set; a failure or a parse error clears all three. With no subscriber, a reply is
 * only logged and the events are left as they are.
 */
using UnityEngine;
using System;
using JsonFx;

namespace Sollevik
{
/// <summary>
/// Purchase handler: receives the native purchase replies. Each reply fires its event once and
/// then clears it together with didFailEvent.
/// </summary>
public class PurchaseHandler : MonoBehaviour {

	public static event Action<ModelList<Product>> didGetProductListEvent;
	public static event Action<CurrencyInfo> didCreateEvent;
	public static event Action<Error> didFailEvent;

	public void DidGetProductList(string json) {
		if (didGetProductListEvent == null)
		{
			Debug.Log("No delegate for DidGetProductList");
			return;
		}

		try
		{
			ModelList<Product> models = JsonReader.Deserialize<ModelList<Product>>(json);
			didGetProductListEvent(models);
		}
		catch (JsonDeserializationException ex)
		{
			// Reports through didFailEvent, if set, and clears every event before the lines below
			// run.
			this.JsonDeserializationFail(ex);
		}

		didGetProductListEvent = null;
		didFailEvent = null;
	}

	public void DidCreate(string json) {
		if (didCreateEvent == null)
		{
			Debug.Log("No delegate for DidCreate");
			return;
		}

		try
		{
			CurrencyInfo model = JsonReader.Deserialize<CurrencyInfo>(json);
			didCreateEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didCreateEvent = null;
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
			// An unparseable failure reply still reaches the handler, as a ParserFailed Error
			// carrying the exception message.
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
		didGetProductListEvent = null;
		didCreateEvent = null;
		didFailEvent = null;
	}
}
}
