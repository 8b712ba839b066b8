using System;

namespace Sollevik
{
#if UNITY_ANDROID
    public class InheritCodeAndroidService : IInheritCodeService
    {
        public void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError)
        {
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
				InheritCodeHandler.didCreateWithPasswordEvent += onSuccess;
				InheritCodeHandler.didFailEvent += onError;
                Call("createWithPassword", new object[] { password });
            }
        }

        public void UpdatePassword(string inhertCode, string password,
                                   Action<InheritCode> onSuccess, Action<Error> onError)
        {
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
				InheritCodeHandler.didResetPasswordEvent += onSuccess;
				InheritCodeHandler.didFailEvent += onError;
                Call("updatePassword", new object[] { inhertCode, password });
            }
        }

        private void Call(string service, object[] args)
        {
            UnityEngine.Debug.Log("Call " + service);
            var jsc = new UnityEngine.AndroidJavaClass("jp.sollevik.sdk.unity.services.InheritCodeService");
            jsc.CallStatic(service, args);
        }
    }
#endif
}
