namespace BattleServer.Logic
{
    /// <summary>
    /// The battle server run in the client's own process (see LocalBattleServerRoom).
    /// </summary>
    public class LocalBattleServer
    {
        public LocalBattleServerRoom ServerRoom { get; private set; }

        /// <summary>
        /// Opens a fresh room for the battle simulator.
        /// </summary>
        public LocalBattleServerRoom BattleSimulatorInitialize()
        {
            ServerRoom = new LocalBattleServerRoom();
            return ServerRoom;
        }
    }
}
