/*
 * Maps a position between a start and an end bound to 0 through 1, clamped at both ends.
 */
namespace App.View.Actor
{
	/// <summary>
	/// 移動するためのProgressValue0～1を返す
	/// 移動終了地点を超えると1を返し続ける
	/// </summary>
	public class StepMoveParameter
	{
		private float	moveStartTime;
		private float	moveEndTime;

		public StepMoveParameter(
			float	startTime,
			float	endTime)
		{
			this.moveStartTime = startTime;
			this.moveEndTime = endTime;
		}

		public float GetNormalizePosition(float pos)
		{
			if (pos <= this.moveStartTime)
			{
				return 0.0f;
			}
			if (pos >= this.moveEndTime)
			{
				return 1.0f;
			}
			// Start 1, end 3 and pos 2 give 0.5. Equal bounds never reach here, so there is no
			// division by zero.
			return (pos - this.moveStartTime) / (this.moveEndTime - this.moveStartTime);
		}
	}
}
