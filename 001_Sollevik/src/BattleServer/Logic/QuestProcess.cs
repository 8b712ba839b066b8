using System.Collections.Generic;
using App.Model.Master;

namespace BattleServer.Logic
{
    /// <summary>
    /// One quest on the battle server: its party, its battle and the waves of its stage.
    /// </summary>
    public class QuestProcess
    {
        public List<BattleCharacter> battleParty = new List<BattleCharacter>();
        public BattleManager battleManager;
        public Stage stage;
        public int waveIndex = -1;
        public bool IsPaused;
        private readonly LocalBattleServerRoom room;

        public QuestProcess(LocalBattleServerRoom room)
        {
            this.room = room;
            battleManager = new BattleManager(room);
        }

        public void Start(Stage stage, List<BattleCharacter> party)
        {
            this.stage = stage;
            waveIndex = -1;
            battleParty.Clear();
            battleManager.Characters.Clear();
            foreach (var member in party)
            {
                battleParty.Add(member);
                battleManager.Add(member);
            }
        }

        /// <summary>
        /// Brings the next wave's monsters of the stage in and tells the clients the wave started.
        /// </summary>
        public void WaveStart()
        {
            waveIndex++;
            if (stage != null && stage.waves != null && waveIndex < stage.waves.Length)
            {
                int[] wave = stage.waves[waveIndex];
                for (int i = 0; i < wave.Length; i++)
                {
                    // Wave monsters take negative ids, clear of the users' ids.
                    battleManager.AddMonster(wave[i], i, -(waveIndex * 100 + i + 1), null);
                }
            }
            battleManager.Characters.ForEach(a => a.SetAI(battleManager.Characters, AiType.Default));
            room.SendWaveStart();
        }

        /// <summary>
        /// Stops or resumes the battle's own clock, where the room allows it.
        /// </summary>
        public void Pause(bool pause)
        {
            IsPaused = pause && room.PauseBattleEnabled;
        }
    }
}
