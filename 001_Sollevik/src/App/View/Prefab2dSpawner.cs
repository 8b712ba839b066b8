using UnityEngine;

namespace App.View
{
	/// <summary>
	/// Makes copies of a 2D prefab under a parent, each at the offset given.
	/// </summary>
	public class Prefab2dSpawner : MonoBehaviour
	{
		[SerializeField]
		protected GameObject prefab;

		[SerializeField]
		protected Transform parent;

		/// <summary>
		/// Under the spawner itself when no parent is set.
		/// </summary>
		public GameObject Spawn(Vector2 offset)
		{
			var obj = (GameObject)Instantiate(prefab, parent != null ? parent : transform);
			obj.transform.localPosition = offset;
			return obj;
		}
	}
}
