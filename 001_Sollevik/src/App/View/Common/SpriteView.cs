/*
 * A UISprite under its own name, adding nothing of its own.
 */
namespace App.View.Common
{
	public class SpriteView : UISprite
	{
	}
}
