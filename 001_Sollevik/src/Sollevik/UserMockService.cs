/*
 * Get and GetList call Logger.Buzz, then return a User or User list from Generator, or a mock
 * error, through MockService.
 */
using System;



namespace Sollevik
{
  public class UserMockService : MockService, IUserService
  {
    public void Get (string guid, Action<User> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void GetList (string[] guids, Action<ModelList<User>> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      CallList(onSuccess, onError);
    }
  }
}
