using System.Collections.Generic;
using BattleServer.Shared.Model;

namespace BattleServer.Logic
{
    public class BattleCharacterModel
    {
        public FinalParameter Param;

        /// <summary>
        /// Party members (users and NPCs) are on one side, monsters on the other.
        /// </summary>
        public bool IsParty;
        public int CommandStock;
        public float AutoAttackCounter;
        public float AutoAttackInterval = 3f;
        public List<PlasmaParam> Plasmas = new List<PlasmaParam>();

        public bool IsEnemy(BattleCharacterModel other)
        {
            return IsParty != other.IsParty;
        }

        public PlasmaParam BirthPlasma(PlasmaType type)
        {
            var plasma = new PlasmaParam { Type = type, Index = Plasmas.Count };
            Plasmas.Add(plasma);
            return plasma;
        }

        /// <summary>
        /// A copy that shares nothing the battle changes: what the server sends its clients.
        /// </summary>
        public BattleCharacterModel Copy()
        {
            var copy = (BattleCharacterModel)MemberwiseClone();
            copy.Param = (FinalParameter)Param.Clone();
            copy.Plasmas = new List<PlasmaParam>(Plasmas);
            return copy;
        }
    }
}
