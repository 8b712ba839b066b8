/*
 * Subscribes all four callbacks to static PushHandler events, then reports a PushToken or a mock
 * error directly through MockService.Call. The notification callbacks fire only if PushHandler
 * raises them.
 */
using System;
using System.Collections;

namespace Sollevik
{
  public class PushMockService : MockService, IPushService
  {
    public void Register (RemoteNotificationTypes notificationTypes, Action<PushToken> onSuccess, Action<Error> onError, Action<string, Hashtable> onLaunchFromRemoteNotification, Action<string, Hashtable> onReceiveRemoteNotification)
    {
      Logger.Buzz();
      PushHandler.didRegisterEvent += onSuccess;
      PushHandler.didFailEvent += onError;
      PushHandler.didLaunchFromRemoteNotification += onLaunchFromRemoteNotification;
      PushHandler.didReceiveRemoteNotification += onReceiveRemoteNotification;
      Call(onSuccess, onError);
    }
  }
}
