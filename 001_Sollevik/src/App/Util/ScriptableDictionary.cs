using System;
using System.Collections.Generic;

namespace App.Util
{
	/// <summary>
	/// A dictionary that master data and assets can hold; a named subclass fixes the types.
	/// </summary>
	[Serializable]
	public class ScriptableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
	}
}
