using System;

namespace Sollevik
{
#if UNITY_ANDROID
	public class PurchaseAndroidService : IPurchaseService
	{
		public void GetProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				PurchaseHandler.didGetProductListEvent += onSuccess;
				PurchaseHandler.didFailEvent += onError;
				Call("getProductList");
			}
		}

		public void GetAllProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				PurchaseHandler.didGetProductListEvent += onSuccess;
				PurchaseHandler.didFailEvent += onError;
				Call("getAllProductList");
			}
		}
		
		public void Create(string productId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				PurchaseHandler.didCreateEvent += onSuccess;
				PurchaseHandler.didFailEvent += onError;
				PurchaseHandler.currentProductId = productId;
				Call("create", new object[]{productId});
			}
		}
		
		public void ResumePendingList()
		{
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				Call("resumePendingList");
			}
		}

		private void Call(string service)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.PurchaseService");
			jsc.CallStatic(service);
		}

		private void Call(string service, object[] args)
		{
			UnityEngine.Debug.Log("Call "+service);
			UnityEngine.AndroidJavaClass jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.PurchaseService");
			jsc.CallStatic(service, args);
		}
	}
#endif
}
