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
		/// The avatar of the status's user, made on first use, dressed anew from the status.
		/// </summary>
		public GameObject Create(App.Model.Users.UserStatus status, bool isBattle, System.DateTime date)
		{
			avatars.RemoveAll(a => a == null);
			var name = "Avatar" + status.uid;
			var avatar = avatars.Find(a => a.name == name);
			if (avatar == null)
			{
				avatar = new GameObject(name, typeof(App.View.Common.Avatar));
				avatars.Add(avatar);
			}
			avatar.SetActive(true);
			avatar.GetComponent<App.View.Common.Avatar>().Build(status.dress, status.avatar, status.job_id, null, isBattle, false);
			return avatar;
		}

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
