namespace App
{
	/// <summary>
	/// The managers and services the whole game shares. AppInitialize makes them.
	/// </summary>
	public static class Global
	{
		public static Util.SceneManager SceneManager;
		public static Service.UserService UserService;
		public static Service.GachaService GachaService;
		public static Service.FeatureService FeatureService;
		public static Util.ScenarioManager ScenarioManager;
	}
}
