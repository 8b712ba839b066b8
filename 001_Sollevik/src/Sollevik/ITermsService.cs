/*
 * Terms status and agreement; the second Agree overload passes one flag for each of the four
 * documents.
 */
namespace Sollevik {
    public interface ITermsService {
        void GetStatus(System.Action<Terms> onSuccess, System.Action<Error> onError);
        void Agree(System.Action<Terms> onSuccess, System.Action<Error> onError);
        void Agree(bool usepolicy, bool tradelaw, bool currency, bool privacypolicy, System.Action<Terms> onSuccess, System.Action<Error> onError);
        void ShowTerms();
    }
}
