/*
 * Builds and caches one mock implementation per service interface, so callers can get services
 * without the native platform. GetService<T> looks up typeof(T) in the dictionary and returns the
 * cached instance if it finds one. Otherwise it picks the matching mock class through an if/else
 * chain, stores it and returns it, so every later request for the same T gets that same object.
 */
using System;
using System.Collections.Generic;

namespace Sollevik
{
	public class ServiceMockFactory : IServiceFactory
	{
		/// <summary>
		/// Maps each requested type to the single instance created for it.
		/// </summary>
		private Dictionary<Type, object> services;
		public ServiceMockFactory()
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
				service = new PlatformMock();
			}
			else if(key == typeof(IAuthorizationService))
			{
				service = new AuthorizationMockService();
			}
			else if(key == typeof(IFriendService))
			{
				service = new FriendMockService();
			}
			else if(key == typeof(IPurchaseService))
			{
				service = new PurchaseMockService();
			}
			else if(key == typeof(IPushService))
			{
				service = new PushMockService();
			}
			else if(key == typeof(ISnsService))
			{
				service = new SnsMockService();
			}
			else if(key == typeof(IUserService))
			{
				service = new UserMockService();
			}
			else if(key == typeof(IWalletService))
			{
				service = new WalletMockService();
			}
			else if(key == typeof(IWebViewService))
			{
				service = new WebViewMockService();
			}
			else if(key == typeof(IAdminService))
			{
				service = new AdminMockService();
			}
			else if(key == typeof(ITermsService))
			{
				service = new TermsMockService();
			}
			else if(key == typeof(IInheritCodeService))
			{
				service = new InheritCodeMockService();
			}
			
			else if(key == typeof(IAgeVerificationService))
			{
				service = new AgeVerificationMockService();
			}			
			else if(key == typeof(IAppProfilesService))
			{
				service = new AppProfilesMockService();
			}
			else if(key == typeof(IAgreementService))
			{
				service = new AgreementMockService();
			}
			else if(key == typeof(IActionLogService))
			{
				service = new ActionLogMockService();
			}
			else if(key == typeof(ICommunityService))
			{
				service = new CommunityMockService();
			}
			else if(key == typeof(IRmsService))
			{
				service = new RmsMockService();
			}
				
			// For a T that no branch matches, service stays null, so null is cached and returned
			// from then on; for a value-type T the cast would throw instead.
			services.Add(typeof(T),service);
			return (T)service;
		}
	}
}
