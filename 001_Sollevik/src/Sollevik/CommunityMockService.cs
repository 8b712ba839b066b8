/*
 * Open only stores the success callback, and Close replays it with a new Model, so Close must
 * follow an Open.
 */
using System;
using UnityEngine;

namespace Sollevik
{
  public class CommunityMockService : MockService, ICommunityService
  {
    private Action<Model> _onSuccess;

    public void Open(Action<Model> onSuccess, Action<Error> onError)
    {
      _onSuccess = onSuccess;
      Logger.Buzz();
    }

    public void Close()
    {
      Logger.Buzz();
      _onSuccess(new Model());
    }
  }
}
