// Stand-in for NGUI (global namespace): UISlider, keeping its value between 0 and 1; nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float sliderValue = 1f;

	public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp01(value); } }
}
