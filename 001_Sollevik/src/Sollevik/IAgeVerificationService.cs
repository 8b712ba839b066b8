/*
 * Verify answers through one of three callbacks; Register sends a birthmonth string and reports
 * success or an Error.
 */
namespace Sollevik {
    public interface IAgeVerificationService {
        void Verify(System.Action<AgeVerification> onVerified, System.Action onNotVerified, System.Action<Error> onError);
        void Register(string birthmonth, System.Action<AgeVerification> onSuccess, System.Action<Error> onError);
    }
}
