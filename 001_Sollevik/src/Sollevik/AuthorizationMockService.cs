/*
 * Every sign-in path is simulated the same way: call Logger.Buzz, then MockService.Call with
 * separate success, cancel and error callbacks. With no mock error the caller gets a Session from
 * Generator. An error coded ErrorType.UserCancel calls onCancel, and any other error goes to
 * onError. The provider, code, password or language passed in does not change the outcome.
 */
using System;



namespace Sollevik
{
  public class AuthorizationMockService : MockService, IAuthorizationService
  {
    public void AuthorizeWithDevice (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }

    public void AuthorizeWithAccount (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }

    public void AuthorizeWithCode (string code, string password, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }

    /// <summary>
    /// Gives the same results as the shorter AuthorizeWithCode overload; isExclusive does not
    /// change the result.
    /// </summary>
    public void AuthorizeWithCode (string code, string password, bool isExclusive, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }

    public void Reset (string resetToken, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }

    public void LoginByFacebook (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }
    
    public void LoginByTwitter (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }
    
    public void LoginByMailAddress (string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }

    /// <summary>
    /// Uses the non-generic Call, so success arrives as a plain Action that carries no Session.
    /// </summary>
    public void AccountSetting (System.Action onSuccess, System.Action onCancel, System.Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onCancel, onError);
    }
  }
}
