/*
 * Balance, Deposit and Withdraw each call Logger.Buzz, then MockService.Call returns a Balance or
 * CurrencyInfo from Generator, or a mock error; amounts and ids do not change the result.
 */
using System;
using UnityEngine;


namespace Sollevik
{
  public class WalletMockService : MockService, IWalletService
  {
    public void Balance(Action<Balance> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void Deposit(string itemId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void Withdraw(int amount, string productName, string orderId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }
  }
}
