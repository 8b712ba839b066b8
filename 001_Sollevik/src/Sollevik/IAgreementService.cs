/*
 * Fetches four agreement texts (use policy, trade law, privacy policy, currency) as Agreement
 * objects; the Show methods for the same four report success only with a plain Model, which
 * carries no data.
 */
namespace Sollevik {
    public interface IAgreementService {
        void GetUsePolicy(System.Action<Agreement> onSuccess, System.Action<Error> onError);
        void GetTradeLaw(System.Action<Agreement> onSuccess, System.Action<Error> onError);
        void GetPrivacyPolicy(System.Action<Agreement> onSuccess, System.Action<Error> onError);
        void GetCurrency(System.Action<Agreement> onSuccess, System.Action<Error> onError);
        void ShowUsePolicy(System.Action<Model> onSuccess, System.Action<Error> onError);
        void ShowTradeLaw(System.Action<Model> onSuccess, System.Action<Error> onError);
        void ShowPrivacyPolicy(System.Action<Model> onSuccess, System.Action<Error> onError);
        void ShowCurrency(System.Action<Model> onSuccess, System.Action<Error> onError);
    }
}
