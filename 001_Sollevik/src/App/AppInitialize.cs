namespace App
{
	public static class AppInitialize
	{
		/// <summary>
		/// Makes the shared managers and services anew.
		/// </summary>
		public static void InitializeFields()
		{
			Global.SceneManager = new Util.SceneManager();
			Global.UserService = new Service.UserService();
			Global.GachaService = new Service.GachaService();
			Global.FeatureService = new Service.FeatureService();
			Global.ScenarioManager = new Util.ScenarioManager();
			Util.AdManager.Initialize();
		}
	}
}
