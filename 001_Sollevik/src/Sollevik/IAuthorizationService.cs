/*
 * Sign-in calls that all answer through callbacks: onSuccess with a Session, onCancel with no
 * data, or onError with an Error; AccountSetting alone gives no Session on success.
 */
namespace Sollevik {
    public interface IAuthorizationService {
        void AuthorizeWithDevice(string lang, System.Action<Session> onSuccess, System.Action onCancel, System.Action<Error> onError);
        void AuthorizeWithAccount(string lang, System.Action<Session> onSuccess, System.Action onCancel, System.Action<Error> onError);
        void AuthorizeWithCode(string code, string password, string lang, System.Action<Session> onSuccess, System.Action onCancel, System.Action<Error> onError);
        /// <summary>
        /// Overload taking an extra isExclusive flag besides code, password and lang.
        /// </summary>
        void AuthorizeWithCode(string code, string password, bool isExclusive, string lang, System.Action<Session> onSuccess, System.Action onCancel, System.Action<Error> onError);
        /// <summary>
        /// Takes a resetToken and no lang, answering through the same three callbacks.
        /// </summary>
        void Reset(string resetToken, System.Action<Session> onSuccess, System.Action onCancel, System.Action<Error> onError);
        void LoginByFacebook(string lang, System.Action<Session> onSuccess, System.Action onCancel, System.Action<Error> onError);
        void LoginByTwitter(string lang, System.Action<Session> onSuccess, System.Action onCancel, System.Action<Error> onError);
        void LoginByMailAddress(string lang, System.Action<Session> onSuccess, System.Action onCancel, System.Action<Error> onError);
        void AccountSetting(System.Action onSuccess, System.Action onCancel, System.Action<Error> onError);
    }
}
