/*
 * Holds constant z-depths for the focus mask and related layers.
 */
using UnityEngine;

public class FocusInfo {
	public const float SMORK_Z_LAYER = -2000.0f;
	public const float FOCUS_MASK_Z_LAYER = -2010.0f;
	
	public const float FOCUS_MASK_CANCEL_LAYER = -2210.0f;
}
