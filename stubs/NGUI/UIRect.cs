// Stand-in for NGUI (global namespace): UIRect's anchors; a widget stretches across the width of its left and right targets.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);

	public virtual void UpdateAnchors() { }

	/// <summary>Where the anchor falls across its target, from the target's centre: a camera spans the screen, a widget its width.</summary>
	protected static float AnchorX(AnchorPoint anchor)
	{
		var camera = anchor.target.GetComponent<Camera>();
		var widget = anchor.target.GetComponent<UIWidget>();
		float span = camera != null ? camera.pixelWidth : widget != null ? widget.width : 0f;
		return (anchor.relative - 0.5f) * span + anchor.absolute;
	}
}
