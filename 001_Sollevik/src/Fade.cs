using UnityEngine;

using BriveRel;

/// <summary>
/// The NGUI fade: the fade object's widget takes the colour.
/// </summary>
public class Fade : FadeCore
{
	public static void createInstance()
	{
		if (FadeCore.instance != null) return;

		FadeCore.instance = new Fade();
	}

	protected override void applyColor()
	{
		UIWidget widget = (fadeObject != null) ? fadeObject.GetComponent<UIWidget>() : null;
		if (widget == null) {
			base.applyColor();
			return;
		}
		widget.color = new Color(color.r, color.g, color.b, color.a * pow);
	}
}
