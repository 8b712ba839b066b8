/*
 * Fade states that FadeCore steps through, plus the two kinds of loading view.
 */
namespace BriveRel
{
	public enum FadeMode
	{
		None,
		In,
		Out,
		Wait,
		FLash
	}

	public enum LoadingViewType
	{
		DotLoop,
		ProgressValue
	}
}
