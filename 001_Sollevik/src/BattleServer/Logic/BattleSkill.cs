namespace BattleServer.Logic
{
    public class BattleSkill
    {
    }
}
