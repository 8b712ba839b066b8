/*
 * Creates an InheritCode from a password, or sets a new password on an existing code string.
 */
namespace Sollevik {
    public interface IInheritCodeService {
        void CreateWithPassword(string password, System.Action<InheritCode> onSuccess, System.Action<Error> onError);
        void UpdatePassword(string inheritCode, string password, System.Action<InheritCode> onSuccess, System.Action<Error> onError);
    }
}
