/*
 * Register gives a PushToken or an Error, and also takes two notification handlers, each given a
 * string and a Hashtable.
 */
namespace Sollevik {
    public interface IPushService {
        void Register(
            RemoteNotificationTypes notificationTypes,
            System.Action<PushToken> onSuccess,
            System.Action<Error> onError,
            System.Action<string, System.Collections.Hashtable> onLaunchFromRemoteNotification,
            System.Action<string, System.Collections.Hashtable> onReceiveRemoteNotification);
    }
}
