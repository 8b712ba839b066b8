using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace App.View.Actor
{
	/// <summary>
	/// The avatars built once and reused across scenes.
	/// </summary>
	public class AvatarCache : SySingleton<AvatarCache>
	{
		private readonly List<GameObject> avatars = new List<GameObject>();
		private readonly Dictionary<int, GameObject> avatarsByUid = new Dictionary<int, GameObject>();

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

		/// <summary>
		/// Puts the user's avatar, built for battle from the status, under the parent.
		/// </summary>
		public GameObject CreateAndPut(App.Model.Users.UserStatus status, Transform parent, DateTime now)
		{
			var avatar = Create(status, true, now);
			avatarsByUid[status.uid] = avatar;
			avatar.transform.SetParent(parent, false);
			return avatar;
		}

		/// <summary>
		/// Touching the avatar (within radius) sends the message to the target.
		/// </summary>
		public void SetTouchEventHandler(int uid, string message, GameObject target, float radius)
		{
			GameObject avatar;
			if (!avatarsByUid.TryGetValue(uid, out avatar) || avatar == null)
			{
				return;
			}
			var area = avatar.GetComponent<SphereCollider>();
			if (area == null)
			{
				area = avatar.AddComponent<SphereCollider>();
			}
			area.radius = radius;
			var trigger = avatar.GetComponent<UIEventTrigger>();
			if (trigger == null)
			{
				trigger = avatar.AddComponent<UIEventTrigger>();
			}
			EventDelegate.Set(trigger.onPress, () => target.SendMessage(message, SendMessageOptions.DontRequireReceiver));
		}

		public IEnumerator FreeAllAvatar()
		{
			foreach (var avatar in avatars)
			{
				if (avatar != null)
				{
					Object.Destroy(avatar);
				}
			}
			avatars.Clear();
			avatarsByUid.Clear();
			yield return null;
		}
	}
}
