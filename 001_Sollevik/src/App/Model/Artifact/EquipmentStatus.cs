using System.Collections.Generic;

namespace App.Model.Artifact
{
	/// <summary>
	/// The artifacts worn, keyed by equip position name.
	/// </summary>
	[System.Serializable]
	public class EquipmentStatus : ModelBase
	{
		public Dictionary<string, Artifact> artifacts = new Dictionary<string, Artifact>();
	}
}
