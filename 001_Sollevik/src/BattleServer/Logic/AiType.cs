/*
 * Names the AI behaviour SetAI stores; Default, value zero, is the only one.
 */
namespace BattleServer.Logic
{
    public enum AiType
    {
        Default = 0,
    }
}
