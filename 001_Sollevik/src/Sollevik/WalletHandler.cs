/*
 * Turns wallet results into a Balance for balance queries and a CurrencyInfo for deposits and
 * withdrawals, then raises the matching static event. Each success method logs and returns when
 * nobody is subscribed. Otherwise it clears its own event and didFailEvent after raising, so the
 * other two success events stay set. DidFail and parse failures report an Error and clear all four
 * events.
 */
using UnityEngine;
using System;
using JsonFx;

namespace Sollevik
{
/// <summary>
/// Wallet handler.
/// 
/// iOS/Android共通のウォレット関連API返却ハンドラ
/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
/// 
/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
/// </summary>
public class WalletHandler : MonoBehaviour {

	public static event Action<Balance> didBalanceEvent;
	public static event Action<CurrencyInfo> didDepositEvent;
	public static event Action<CurrencyInfo> didWithdrawEvent;
	public static event Action<Error> didFailEvent;
	


	public void DidBalance(string json) {
		if (didBalanceEvent == null)
		{
			Debug.Log("No delegate for DidBalance");
			return;
		}

		try
		{
			Balance model = JsonReader.Deserialize<Balance>(json);
			didBalanceEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		// Example: with balance and deposit both pending, the balance result leaves
		// didDepositEvent subscribed but with no failure subscriber.
		didBalanceEvent = null;
		didFailEvent = null;
	}
	public void DidDeposit(string json) {
		if (didDepositEvent == null)
		{
			Debug.Log("No delegate for DidDeposit");
			return;
		}
		
		try
		{
			// Deposit and withdraw share the CurrencyInfo model, and only the event raised tells
			// them apart.
			CurrencyInfo model = JsonReader.Deserialize<CurrencyInfo>(json);
			didDepositEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}
		
		didDepositEvent = null;
		didFailEvent = null;
	}
	public void DidWithdraw(string json) {
		if (didWithdrawEvent == null)
		{
			Debug.Log("No delegate for DidWithdraw");
			return;
		}
		
		try
		{
			CurrencyInfo model = JsonReader.Deserialize<CurrencyInfo>(json);
			didWithdrawEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}
		
		didWithdrawEvent = null;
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
			// A failure payload that will not parse is reported as an Error wrapping the parse
			// exception.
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
		didBalanceEvent = null;
		didDepositEvent = null;
		didWithdrawEvent = null;
		didFailEvent = null;
	}
}
}
