// Stand-in for NGUI (global namespace): UIRect's anchors, tying a widget's edges to another widget or a camera's view.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);
}

public partial class UIWidget
{
	/// <summary>
	/// Moves each anchored edge to relative (0..1) across its target's rectangle, a widget's or a camera's view,
	/// plus absolute; the width, height and position follow. Run every frame, as NGUI does by default.
	/// </summary>
	public void UpdateAnchors()
	{
		var dims = drawingDimensions;
		var p = transform.localPosition;
		float left = p.x + dims.x, bottom = p.y + dims.y, right = p.x + dims.z, top = p.y + dims.w;
		float min, max;
		if (Edges(leftAnchor.target, true, out min, out max))
			left = Mathf.Lerp(min, max, leftAnchor.relative) + leftAnchor.absolute;
		if (Edges(rightAnchor.target, true, out min, out max))
			right = Mathf.Lerp(min, max, rightAnchor.relative) + rightAnchor.absolute;
		if (Edges(bottomAnchor.target, false, out min, out max))
			bottom = Mathf.Lerp(min, max, bottomAnchor.relative) + bottomAnchor.absolute;
		if (Edges(topAnchor.target, false, out min, out max))
			top = Mathf.Lerp(min, max, topAnchor.relative) + topAnchor.absolute;
		SetDimensions(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
		var offset = pivotOffset;
		transform.localPosition = new Vector3(left + offset.x * (right - left), bottom + offset.y * (top - bottom), p.z);
	}

	// The target's extent along x (or y) in this widget's parent space.
	bool Edges(Transform target, bool horizontal, out float min, out float max)
	{
		min = max = 0f;
		if (target == null)
			return false;
		Vector3 a, b;
		var widget = target.GetComponent<UIWidget>();
		var cam = target.GetComponent<Camera>();
		if (widget != null)
		{
			var d = widget.drawingDimensions;
			a = target.TransformPoint(new Vector3(d.x, d.y, 0f));
			b = target.TransformPoint(new Vector3(d.z, d.w, 0f));
		}
		else if (cam != null)
		{
			a = cam.ViewportToWorldPoint(new Vector3(0f, 0f, cam.nearClipPlane));
			b = cam.ViewportToWorldPoint(new Vector3(1f, 1f, cam.nearClipPlane));
		}
		else
		{
			a = b = target.position;
		}
		if (transform.parent != null)
		{
			a = transform.parent.InverseTransformPoint(a);
			b = transform.parent.InverseTransformPoint(b);
		}
		min = horizontal ? a.x : a.y;
		max = horizontal ? b.x : b.y;
		return true;
	}

	void Update()
	{
		if (leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null)
			UpdateAnchors();
	}
}
