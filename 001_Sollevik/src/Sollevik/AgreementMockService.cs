/*
 * Every method calls Logger.Buzz and hands its callbacks to the inherited MockService.Call. Call
 * asks Generator for a mock error and either passes it to onError or calls onSuccess with a value
 * from Generator. The Get methods receive an Agreement and the Show methods a Model, so the two
 * groups differ only in result type.
 */
using System;



namespace Sollevik
{
  public class AgreementMockService : MockService, IAgreementService
  {
    // get

    public void GetUsePolicy (Action<Agreement> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void GetTradeLaw (Action<Agreement> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void GetPrivacyPolicy (Action<Agreement> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void GetCurrency (Action<Agreement> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    // show

    public void ShowUsePolicy (Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void ShowTradeLaw (Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void ShowPrivacyPolicy (Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    public void ShowCurrency (Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }
  }
}
