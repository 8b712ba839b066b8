using System;
using BattleServer.Shared.Model;

namespace BattleServer.Logic
{
    public class BattleSkill
    {
        public BattleSkillModel Model = new BattleSkillModel();

        /// <summary>
        /// Raised when the skill is cast; its holder resolves it from here.
        /// </summary>
        public event Action<BattleSkill> OnCast;

        public BattleSkill()
        {
        }

        public BattleSkill(App.Model.Master.Skill data, int index, float coolWait)
        {
            Model = new BattleSkillModel(data, index, coolWait);
        }

        public void Cast()
        {
            Model.Quantity--;
            if (OnCast != null)
            {
                OnCast(this);
            }
        }
    }
}
