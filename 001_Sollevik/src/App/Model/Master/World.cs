/*
 * A master world record holding only an id and a name.
 */
using System;

namespace App.Model.Master
{
	[Serializable]
	public class World : ModelBase
	{
		public int id;
		public string name;
	}
}
