/*
 * Shows a number as a sprite named SPRITE_PREFIX plus the value padded to two digits: 7 gives
 * "n_e07".
 */
using UnityEngine;

public class EnemyNumberView : MonoBehaviour
{
	private const string SPRITE_PREFIX = "n_e";

	[SerializeField]
	private UISprite sprite;

	public int Value {
		set {
			sprite.spriteName = SPRITE_PREFIX + string.Format ("{0:D2}", value) ;
		}
	}
}
