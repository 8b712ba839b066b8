/*
 * Stage ability in group 77 that, at each auto-attack interval, may deal the character damage
 * equal to a share of its own max HP.
 */
using System;
using BattleServer.Logic;

namespace BattleServer.Shared.Model
{
    public class StageAbilityVolcano : StageAbilityBase
    {
        public StageAbilityVolcano(Model.StageAbilityModule module) : base(module)
        {
        }

        public override int GroupId
        {
            get
            {
                return 77;
            }
        }

        public override void OnAutoAttackInterval(BattleCharacter character)
        {
            // It needs both a module and a passing rate roll; otherwise nothing happens.
            if(Module == null || StageAbility.CanExecute(Module.rate) == false)
            {
                return;
            }

            float damageRate = Module.damage;
            // Both bounds at 0 keep the plain damage; with damage 0.05 and a draw of 2 from a 1 to
            // 3 range, 1000 max HP takes 100, and the damage dealt is never below 1.
            if (Module.damageRateMin != 0 || Module.damageRateMax != 0)
            {
                damageRate *= Util.Random.Range(Module.damageRateMin, Module.damageRateMax);
            }
            
            character.ExecDamageSend(character, Math.Max((int)(character.Model.Param.MaxHp * damageRate), 1));
        }
    }
}
