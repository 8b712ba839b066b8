// Stand-in for Unity (UnityEngine.Serialization): FormerlySerializedAs, the old name a field's saved value is read under.
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAs : Attribute
	{
		public FormerlySerializedAs(string oldName) { this.oldName = oldName; }
		public string oldName { get; private set; }
	}
}
