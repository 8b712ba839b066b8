using UnityEngine;
using System.Collections;

namespace App.View.Battle
{
	/// <summary>
	/// ボス登場演出のビュー
	/// </summary>
	public class BossAppearView : MonoBehaviour
	{
		private System.Action onComplete;

		/// <summary>
		/// Start this instance.
		/// </summary>
		private IEnumerator Start()
		{
			// The callback fires after 3.5 s, so SetCompleteEvent must be called before then.
			yield return new WaitForSeconds (3.5f);
			this.evComplete ();
		}

		/// <summary>
		/// 完了コールバック処理
		/// </summary>
		private void evComplete()
		{
			if (onComplete != null) onComplete();
			// Runs after the callback, so the callback still sees this object.
			Destroy( this.gameObject );
		}
		/// <summary>
		/// 完了時に呼ぶ処理を設定する
		/// </summary>
		/// <param name="onComplete">Действие .</param>
		public void SetCompleteEvent(System.Action onComplete)
		{
			this.onComplete = onComplete;
		}
	}
}
