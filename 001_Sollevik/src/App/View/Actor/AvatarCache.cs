using System.Collections.Generic;
using UnityEngine;

namespace App.View.Actor
{
	/// <summary>
	/// The avatars built once and reused across scenes.
	/// </summary>
	public class AvatarCache : SySingleton<AvatarCache>
	{
		private readonly List<GameObject> avatars = new List<GameObject>();

		/// <summary>
		/// Takes the avatars out of the scene, hidden, so that they outlive the next scene change.
		/// </summary>
		public void MigrateAvatar()
		{
			avatars.RemoveAll(a => a == null);
			foreach (var avatar in avatars)
			{
				avatar.transform.SetParent(null, false);
				avatar.SetActive(false);
				Object.DontDestroyOnLoad(avatar);
			}
		}
	}
}
