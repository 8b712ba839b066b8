// Stand-in for NGUI (global namespace): UIPanel, keeping the depth it is drawn at and the alpha it gives its widgets; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public float alpha = 1f;
}
