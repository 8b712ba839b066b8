/*
 * Stage master rows; QuestStart finds its stage by id here.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class StageCacher : MasterCacher<StageCacher, Stage>
	{
	}
}
