namespace BattleServer.Shared.Message.SkillModule
{
    public enum SkillModuleErrorType
    {
        None = 0,
    }
}
