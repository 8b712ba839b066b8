/*
 * Deposit takes an item id, Withdraw an amount, product name and order id; both answer with
 * CurrencyInfo.
 */
namespace Sollevik {
    public interface IWalletService {
        void Balance(System.Action<Balance> onSuccess, System.Action<Error> onError);
        void Deposit(string itemId, System.Action<CurrencyInfo> onSuccess, System.Action<Error> onError);
        void Withdraw(int amount, string productName, string orderId, System.Action<CurrencyInfo> onSuccess, System.Action<Error> onError);
    }
}
