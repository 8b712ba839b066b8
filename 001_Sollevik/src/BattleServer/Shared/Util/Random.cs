namespace BattleServer.Shared.Util
{
	/// <summary>
	/// The battle's random numbers, the same on client and server.
	/// </summary>
	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>
		/// From 0 to 1.
		/// </summary>
		public static float Value
		{
			get
			{
				lock (random)
				{
					return (float)random.NextDouble();
				}
			}
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * Value;
		}
	}
}
