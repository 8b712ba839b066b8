/*
 * Collects a quest's outcome (a clear flag, per-wave and per-item maps, damage and heal maxima,
 * and plasma counts) and builds the wave map from parallel index and result arrays.
 */
using System.Linq;
using System.Collections.Generic;

namespace BattleServer.Logic
{
    public class QuestResult
    {
        public bool cleared;
        public Dictionary<int, WaveResult> wave_results;
        public Dictionary<int, int> item_results;

        public int largest_phy_dmg;
        public int largest_mag_dmg;
        public int largest_heal;

        public int receive_plasma_count;
        public int give_plasma_count;

        public QuestResult()
        {
            this.wave_results = new Dictionary<int, WaveResult>();
            this.item_results = new Dictionary<int, int>();
        }

        public static Dictionary<int, WaveResult> CreateWaveResults(int[] waveIndexes, WaveResult[] listWaveResult)
        {
            // Each index keys the array entry at that same position, so {0,2} maps to elements 0
            // and 2; a repeated index throws ArgumentException, and an out-of-range one throws
            // IndexOutOfRangeException.
            return waveIndexes.ToDictionary(index => index, index => listWaveResult[index]);
        }
    }
}
