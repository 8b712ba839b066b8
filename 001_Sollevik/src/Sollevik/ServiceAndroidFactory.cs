using System;
using System.Collections.Generic;

namespace Sollevik
{
#if UNITY_ANDROID
	public class ServiceAndroidFactory : IServiceFactory
	{
		private Dictionary<Type, object> services;
		public ServiceAndroidFactory()
		{
			services = new Dictionary<Type, object>();
		}

		public T GetService<T>()
		{
			Type key = typeof(T);
			object service = null;
			if(services.ContainsKey(key))
			{
				service = services[key];
				return (T)service;
			}
			if(key == typeof(IPlatform))
			{
				service = new PlatformAndroid();
			}
			else if(key == typeof(IAuthorizationService))
			{
				service = new AuthorizationAndroidService();
			}
			else if(key == typeof(IFriendService))
			{
				service = new FriendAndroidService();
			}
			else if(key == typeof(IPurchaseService))
			{
				service = new PurchaseAndroidService();
			}
			else if(key == typeof(IPushService))
			{
				service = new PushAndroidService();
			}
			else if(key == typeof(ISnsService))
			{
				service = new SnsAndroidService();
			}
			else if(key == typeof(IUserService))
			{
				service = new UserAndroidService();
			}
			else if(key == typeof(IWalletService))
			{
				service = new WalletAndroidService();
			}
			else if(key == typeof(IWebViewService))
			{
				service = new WebViewAndroidService();
			}
			else if(key == typeof(ICommunityService))
			{
				service = new CommunityAndroidService();
			}
			else if(key == typeof(IRmsService))
			{
				service = new RmsAndroidService();
			}
			else if(key == typeof(IAppProfilesService))
			{
				service = new AppProfilesAndroidService();
			}
			else if(key == typeof(IAdminService))
			{
				service = new AdminAndroidService();
			}
			else if(key == typeof(ITermsService))
			{
				service = new TermsAndroidService();
			}
			else if(key == typeof(IInheritCodeService))
			{
				service = new InheritCodeAndroidService();
			}
			else if(key == typeof(IActionLogService))
			{
				service = new ActionLogAndroidService();
			}
			else if(key == typeof(IAgeVerificationService))
			{
				service = new AgeVerificationAndroidService();
			}			
			else if(key == typeof(IAgreementService))
			{
				service = new AgreementAndroidService();
			}
			services.Add(typeof(T),service);
			return (T)service;
		}
	}
#endif
}
