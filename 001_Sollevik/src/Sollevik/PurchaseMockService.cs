/*
 * Simulates purchases along the same path native callbacks take. Each method subscribes its
 * callbacks to static PurchaseHandler events, serializes data from Generator with JsonFx, and
 * sends it by SendMessage to the GameObject named PurchaseHandler. Results reach the callbacks
 * only through those events, not through MockService.Call.
 */
using System;



namespace Sollevik
{
  public class PurchaseMockService : MockService, IPurchaseService
  {
    public void GetProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      var target = UnityEngine.GameObject.Find("PurchaseHandler");
      PurchaseHandler.didGetProductListEvent += onSuccess;
      PurchaseHandler.didFailEvent += onError;
      // If no PurchaseHandler object exists, the callbacks stay subscribed but nothing is sent.
      if (target != null)
      {
        var response = Generator.GetList<Product>();
        var json = JsonFx.JsonWriter.Serialize(response);
        target.SendMessage("DidGetProductList", json);
      }
    }

    /// <summary>
    /// Identical to GetProductList, including the DidGetProductList message.
    /// </summary>
    public void GetAllProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      var target = UnityEngine.GameObject.Find("PurchaseHandler");
      PurchaseHandler.didGetProductListEvent += onSuccess;
      PurchaseHandler.didFailEvent += onError;
      if (target != null)
      {
        var response = Generator.GetList<Product>();
        var json = JsonFx.JsonWriter.Serialize(response);
        target.SendMessage("DidGetProductList", json);
      }
    }

    public void Create(string productId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      var target = UnityEngine.GameObject.Find("PurchaseHandler");
      PurchaseHandler.didCreateEvent += onSuccess;
      PurchaseHandler.didFailEvent += onError;
      if (target != null)
      {
        var response = Generator.Get<CurrencyInfo>();
        var json = JsonFx.JsonWriter.Serialize(response);
        target.SendMessage("DidCreate", json);
      }
    }

    public void ResumePendingList()
    {
      Logger.Buzz();
      // Adding null callbacks leaves the events unchanged, so only handlers subscribed earlier
      // receive this DidCreate.
      Create(Generator.RandomString(10), null, null);
    }
  }
}
