/*
 * On the iPhone player, each method subscribes its callbacks to static InheritCodeHandler events.
 * It then serializes the arguments as a JSON array and passes that to a native function linked
 * into the app, and the results come back later through those events. On any other platform the
 * call does nothing and neither callback fires.
 */
using System;
using System.Runtime.InteropServices;
using JsonFx;

namespace Sollevik
{
  public class InheritCodeIosService : IInheritCodeService
  {
    [DllImport ("__Internal")] 
    private static extern void SY_InheritCode_CreateWithPassword(string json);

    [DllImport ("__Internal")] 
    private static extern void SY_InheritCode_UpdatePassword(string json);

    // 引き継ぎコードをパスワードで作る
    public void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError)
    {
      if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
        InheritCodeHandler.didCreateWithPasswordEvent += onSuccess;
        InheritCodeHandler.didFailEvent += onError;

        // For password "p" the native side receives ["p"]; UpdatePassword sends the code first,
        // then the password.
        var param = JsonWriter.Serialize(new object []{password});
        SY_InheritCode_CreateWithPassword(param);
      }
    }

    // パスワードを変更する
    public void UpdatePassword(string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError)
    {
      if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
        InheritCodeHandler.didResetPasswordEvent += onSuccess;
        InheritCodeHandler.didFailEvent += onError;

        var param = JsonWriter.Serialize(new object []{inhertCode, password});
        SY_InheritCode_UpdatePassword(param);
      }
    }
  }
}
