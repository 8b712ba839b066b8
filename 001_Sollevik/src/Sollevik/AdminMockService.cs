/*
 * Implements IAdminService: DeleteUser calls Logger.Buzz, then passes both of its callbacks
 * unchanged to the inherited Call.
 */
using System;
using UnityEngine;

namespace Sollevik
{
	public class AdminMockService: MockService, IAdminService
	{
		public AdminMockService() {}
		public void DeleteUser(Action onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			this.Call (onSuccess, onError);
		}
	}
}
