using System;

namespace BattleServer.Logic
{
    public class BattleCharacter
    {
        public BattleCharacterModel Model = new BattleCharacterModel();

        /// <summary>
        /// Takes damage from the target's HP, which stops at 0.
        /// </summary>
        public void ExecDamageSend(BattleCharacter target, int damage)
        {
            target.Model.Param.Hp = Math.Max(0, target.Model.Param.Hp - damage);
        }
    }
}
