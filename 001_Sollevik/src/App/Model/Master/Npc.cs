using System;

namespace App.Model.Master
{
	/// <summary>
	/// The row type NPC masters are read as.
	/// </summary>
	[Serializable]
	public class Npc : NpcBase
	{
	}
}
