using System.Collections.Generic;

namespace BriveRel
{
	/// <summary>
	/// The progress (0 to 1) each gauge object shows, as outside code sets it through setProgress.
	/// A gauge registers with 0, no reading, so until then it keeps the progress it is given.
	/// </summary>
	public class ProgressControl
	{
		public static ProgressControl Instance
		{
			get
			{
				return instance;
			}
		}
		static ProgressControl instance = new ProgressControl();

		List<OtherObjectActionCore> gauge = new List<OtherObjectActionCore>();
		List<float> progress = new List<float>();

		public void add(OtherObjectActionCore obj, float value)
		{
			if (hasObject(obj) != -1) return;
			gauge.Add(obj);
			progress.Add(0.0f);
		}

		public int hasObject(OtherObjectActionCore obj)
		{
			if (obj == null) return -1;
			return gauge.IndexOf(obj);
		}

		public void setProgress(int index, float value)
		{
			if (index < 0 || index >= progress.Count) return;
			progress[index] = UnityEngine.Mathf.Clamp01(value);
		}

		public float getProgress(int index)
		{
			if (index < 0 || index >= progress.Count) return 0.0f;
			return progress[index];
		}
	}
}
