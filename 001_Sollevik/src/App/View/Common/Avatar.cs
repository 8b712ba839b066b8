using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// A player's figure as it is dressed: the equipment by slot, the face and body, and the job.
	/// </summary>
	public class Avatar : MonoBehaviour
	{
		public Dictionary<string, App.Model.Artifact.Artifact> dress = new Dictionary<string, App.Model.Artifact.Artifact>();
		public App.Model.Avatar look;
		public int jobId;

		private bool building;

		/// <summary>
		/// Dresses the figure anew; it is ready the next frame, when onBuilt runs.
		/// </summary>
		public Coroutine Build(Dictionary<string, App.Model.Artifact.Artifact> dress, App.Model.Avatar look, int jobId, Action onBuilt, bool isBattle, bool isAsync)
		{
			building = true;
			return StartCoroutine(BuildRoutine(dress, look, jobId, onBuilt));
		}

		private IEnumerator BuildRoutine(Dictionary<string, App.Model.Artifact.Artifact> dress, App.Model.Avatar look, int jobId, Action onBuilt)
		{
			yield return null;
			this.dress = new Dictionary<string, App.Model.Artifact.Artifact>(dress);
			this.look = look;
			this.jobId = jobId;
			building = false;
			if (onBuilt != null)
			{
				onBuilt();
			}
		}

		public IEnumerator WaitForBuildEnd()
		{
			while (building)
			{
				yield return null;
			}
		}
	}
}
