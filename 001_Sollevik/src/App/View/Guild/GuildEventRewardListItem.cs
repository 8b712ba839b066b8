using App.Model;
using UnityEngine;
using UnityEngine.UI;

namespace App.View.Guild
{
	/// <summary>
	/// One reward slot of the guild event dialogs: the reward's icon and quantity, with a badge when
	/// it is a bonus.
	/// </summary>
	public class GuildEventRewardListItem : MonoBehaviour
	{
		[SerializeField]
		private Image_NGUI icon;

		[SerializeField]
		private Text quantity;

		[SerializeField]
		private GameObject bonusIcon;

		public bool IsBonus
		{
			set { bonusIcon.SetActive(value); }
		}

		/// <summary>
		/// The icon is the sprite of the reward's type, followed by its id when it has one.
		/// </summary>
		public void UpdateWidget(BonusContent reward)
		{
			icon.UpdateSprite(reward.id > 0 ? reward.type + "_" + reward.id : reward.type.ToString());
			quantity.text = reward.quantity.ToString();
		}
	}
}
