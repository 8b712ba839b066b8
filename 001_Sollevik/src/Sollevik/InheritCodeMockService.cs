/*
 * Each method calls Logger.Buzz, then MockService.Call returns an InheritCode from Generator or a
 * mock error.
 */
using System;



namespace Sollevik
{
  public class InheritCodeMockService : MockService, IInheritCodeService
  {
    // 引き継ぎコードをパスワードで作る
    public void CreateWithPassword (string password, Action<InheritCode> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    // パスワードを変更する
    public void UpdatePassword (string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }
  }
}
