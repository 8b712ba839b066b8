// Stand-in for Unity (UnityEngine): RectTransform, the size and anchored position of a UI object; anchored at its parent's centre, so the anchored position is the local one.
namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			get { return new Vector2(transform.localPosition.x, transform.localPosition.y); }
			set { transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z); }
		}
	}
}
