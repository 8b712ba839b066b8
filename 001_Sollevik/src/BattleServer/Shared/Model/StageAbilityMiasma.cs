/*
 * Stage ability in group 80 that rewrites heal amounts using the module's recovery rate, added
 * value and optional cap.
 */
using System;
using BattleServer.Logic;

namespace BattleServer.Shared.Model
{
    public class StageAbilityMiasma : StageAbilityBase
    {
        public StageAbilityMiasma(Model.StageAbilityModule module) : base(module)
        {
        }

        public override int GroupId
        {
            get
            {
                return 80;
            }
        }

        public override int OnHeal(int heal, BattleCharacter character)
        {
            if(Module == null)
            {
                return heal;
            }
            // e.g. heal 100, rate 0.5 and add 10 give 60, and an r_max of 40 makes it 40; a cap of
            // 0 or less applies none, and the cast drops any fraction.
            float restore = heal * Module.recoverRate + Module.recoverAddValue;
            if(Module.recoverMaxLimit > 0)
            {
                restore = Math.Min(restore, Module.recoverMaxLimit);
            }
            return (int)restore;
        }
    }
}
