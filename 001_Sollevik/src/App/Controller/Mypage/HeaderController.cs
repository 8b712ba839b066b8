using UnityEngine;
using UnityEngine.UI;

namespace App.Controller.Mypage
{
	/// <summary>
	/// The bar over a screen: the player's orbs and paid orbs, and the job status.
	/// </summary>
	public class HeaderController : MonoBehaviour
	{
		[SerializeField] private Text orb;
		[SerializeField] private Text payOrb;
		[SerializeField] private GameObject jobStatus;

		void Start()
		{
			InitializeUser();
		}

		public void HideJobStatus()
		{
			jobStatus.SetActive(false);
		}

		public void InitializeUser()
		{
			var user = Global.UserService.OwnUser;
			orb.text = user.orb.ToString();
			payOrb.text = user.privacyData.pay_orb.ToString();
		}
	}
}
