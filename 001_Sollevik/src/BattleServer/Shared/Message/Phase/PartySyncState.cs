/*
 * Party sync states; None, value zero, is the only one declared.
 */
namespace BattleServer.Shared.Message.Phase
{
    public enum PartySyncState
    {
        None = 0,
    }
}
