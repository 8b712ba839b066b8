namespace Sollevik
{
	/// <summary>
	/// Entry point for every SDK service. Without UNITY_ANDROID the mock services are handed out.
	/// </summary>
	public static class Service
	{
		private static readonly IServiceFactory factory = new ServiceMockFactory();

		public static T GetService<T>()
		{
			return factory.GetService<T>();
		}
	}
}
