using System;

namespace App.Model.Feature
{
	/// <summary>
	/// One road segment between areas: where it starts, how long it is and its angle in degrees.
	/// </summary>
	[Serializable]
	public class GuildEventRoadPoint : ModelBase
	{
		public float x;
		public float y;
		public float distance;
		public float angle;
	}
}
