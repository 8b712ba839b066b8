/*
 * Each method calls Logger.Buzz, then returns a Friend, Delete or Friend list from Generator, or a
 * mock error, through MockService's Call or CallList.
 */
using System;



namespace Sollevik
{
  public class FriendMockService : MockService, IFriendService
  {
    public void Add (string friendId, Action<Friend> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void Get (string friendId, Action<Friend> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void Remove (string friendId, Action<Delete> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    /// <summary>
    /// offset, limit and filter do not shape the result; its contents come only from
    /// Generator.GetList.
    /// </summary>
    public void GetList (string guid, int offset, int limit, string filter, Action<ModelList<Friend>> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      CallList(onSuccess, onError);
    }
  }
}
