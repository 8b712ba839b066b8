using System.Collections;
using UnityEngine;

namespace App.View.Gacha
{
	/// <summary>
	/// An artifact on its own, turning round before the camera.
	/// </summary>
	public class RotateArtifactView : MonoBehaviour
	{
		[SerializeField] private float degreesPerSecond = 30f;

		public App.Model.Master.Artifact artifact;
		public int gender;

		public IEnumerator Build(App.Model.Master.Artifact artifact, int gender)
		{
			this.artifact = artifact;
			this.gender = gender;
			transform.localRotation = Quaternion.identity;
			yield return null;
		}

		void Update()
		{
			transform.Rotate(0f, degreesPerSecond * Time.deltaTime, 0f);
		}
	}
}
