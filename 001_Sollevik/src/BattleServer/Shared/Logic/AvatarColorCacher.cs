/*
 * Avatar color rows; a row matches only when both its id and its part match.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class AvatarColorCacher : ArrayMasterCacher<AvatarColorCacher, AvatarColor>
	{
		public AvatarColor FindFromID(int id, AvatarColor.AvatarColorPart part)
		{
			return rows.Find(a => a.id == id && a.parts == part);
		}
	}
}
