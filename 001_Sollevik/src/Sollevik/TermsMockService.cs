/*
 * GetStatus and both Agree overloads call Logger.Buzz and return a Terms from Generator or a mock
 * error through MockService.Call, whatever flags are passed.
 */
using System;



namespace Sollevik
{
  public class TermsMockService : MockService, ITermsService
  {
    // 規約状態を取得する
    public void GetStatus(Action<Terms> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    // 規約に同意する
    public void Agree(Action<Terms> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    // 規約に同意する
    public void Agree(bool usepolicy, bool tradelaw, bool currency, bool privacypolicy, Action<Terms> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    // 規約画面を表示する
    public void ShowTerms()
    {
      // Only calls Logger.Buzz; no callback fires.
      Logger.Buzz();
    }
  }
}
