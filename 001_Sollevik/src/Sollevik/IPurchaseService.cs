/*
 * Product lists come as ModelList<Product>; Create buys one product by id and answers with a
 * CurrencyInfo; ResumePendingList takes no callbacks.
 */
namespace Sollevik {
    public interface IPurchaseService {
        void GetProductList(System.Action<ModelList<Product>> onSuccess, System.Action<Error> onError);
        void GetAllProductList(System.Action<ModelList<Product>> onSuccess, System.Action<Error> onError);
        void Create(string productId, System.Action<CurrencyInfo> onSuccess, System.Action<Error> onError);
        void ResumePendingList();
    }
}
