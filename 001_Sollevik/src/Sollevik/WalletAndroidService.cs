using System;

namespace Sollevik
{
#if UNITY_ANDROID
	public class WalletAndroidService : IWalletService
	{
		public void Balance(Action<Balance> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				WalletHandler.didBalanceEvent += onSuccess;
				WalletHandler.didFailEvent += onError;
				Call("balance");
			}
		}
		
		public void Deposit(string itemId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				WalletHandler.didDepositEvent += onSuccess;
				WalletHandler.didFailEvent += onError;
				Call("deposit", new object[]{itemId});
			}
		}
		
		public void Withdraw(int amount, string productName, string orderId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				WalletHandler.didWithdrawEvent += onSuccess;
				WalletHandler.didFailEvent += onError;
				Call("withdraw", new object[]{amount, productName, orderId});
			}
		}
		
		private void Call(string service)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.WalletService");
			jsc.CallStatic(service);
		}
		
		private void Call(string service, object[] args)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.WalletService");
			jsc.CallStatic(service, args);
		}
	}
#endif
}
