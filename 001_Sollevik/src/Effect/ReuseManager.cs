using System.Collections.Generic;
using UnityEngine;

namespace Effect
{
	/// <summary>
	/// The objects of an effect that are switched off and on again when the effect is reused.
	/// </summary>
	public class ReuseManager : MonoBehaviour
	{
		public List<GameObject> reuseObjects = new List<GameObject>();
	}
}
