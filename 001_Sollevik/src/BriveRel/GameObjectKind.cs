/*
 * Kinds that GameObjectMGR registers objects under; None matches every kind in its lookups.
 */
namespace BriveRel
{
	public enum GameObjectKind
	{
		None,
		Object,
		Camera,
		UICamera,
		UI,
		UIEmpty,
		TextBox,
		Charactor,
		Item,
		Ground
	}
}
