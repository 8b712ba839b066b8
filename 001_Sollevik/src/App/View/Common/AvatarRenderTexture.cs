using System;
using App.Model.Users;
using App.View.Actor;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// The view a camera renders an avatar into.
	/// </summary>
	public class AvatarRenderTexture : MonoBehaviour
	{
		public Avatar avatar;

		/// <summary>
		/// Puts the player's own avatar, built from the status, in front of this view's camera.
		/// </summary>
		public void SetAvatarToGacha(UserStatus status)
		{
			var built = SySingleton<AvatarCache>.Instance.Create(status, false, DateTime.Now);
			built.transform.SetParent(transform, false);
			avatar = built.GetComponent<Avatar>();
		}
	}
}
