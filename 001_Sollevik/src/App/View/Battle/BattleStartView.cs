/*
 * Removes the battle start effect by destroying its object 0.95 seconds after it starts.
 */
using UnityEngine;
using System.Collections;

namespace App.View.Battle
{
	///<summary>
	///バトル開始演出のビュー
	///</summary>
	public class BattleStartView : MonoBehaviour
	{
		private IEnumerator Start()
		{
			yield return new WaitForSeconds(0.95f);
			Destroy(this.gameObject);
		}
	}
}
