/*
 * Each method calls Logger.Buzz, then MockService.Call hands back an RmsResult from Generator or a
 * mock error, whatever the channel or event name.
 */
using System;
using System.Collections;



namespace Sollevik
{
  public class RmsMockService : MockService, IRmsService
  {
    public void JoinTo (string channel, Action<RmsResult> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void LeaveFrom (string channel, Action<RmsResult> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void RegisterEvent (string channel, string eventName, Action<RmsResult> onSuccess, Action<Error> onError, Action<Hashtable> callback)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }
  }
}
