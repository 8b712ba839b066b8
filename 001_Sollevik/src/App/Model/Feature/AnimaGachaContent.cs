/*
 * One anima form in a draw: its artifact id, passive and movie.
 */
namespace App.Model.Feature
{
	[System.Serializable]
	public class AnimaGachaContent : ModelBase
	{
		public int artifact_id;
		public string passive;
		public string movie;
	}
}
