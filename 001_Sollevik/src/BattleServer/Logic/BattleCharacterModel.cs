using BattleServer.Shared.Model;

namespace BattleServer.Logic
{
    public class BattleCharacterModel
    {
        public FinalParameter Param;
    }
}
