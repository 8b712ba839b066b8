/*
 * Battle logic class that declares no fields or members of its own.
 */
namespace BattleServer.Logic
{
    public class WaveResult
    {
    }
}
