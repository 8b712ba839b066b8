using System;
using System.Collections.Generic;
using BattleServer.Shared.Message;
using BattleServer.Shared.Message.SkillModule;
using BattleServer.Shared.Model;

namespace BattleServer.Logic
{
    public class BattleCharacter
    {
        public BattleCharacterModel Model = new BattleCharacterModel();
        public AbilityCollection AbilityCollection = new AbilityCollection();
        public List<BattleSkill> SkillList = new List<BattleSkill>();
        public BattleManager Manager;
        public BattleCharacter Target;
        public AiType AiType;

        public BattleCharacter()
        {
        }

        /// <summary>
        /// Holds the parameter's skills in their slots (an empty slot as a skill without data) and
        /// resolves each of them when it is cast.
        /// </summary>
        public BattleCharacter(FinalParameter param, bool isParty)
        {
            Model.Param = param;
            Model.IsParty = isParty;
            var skills = param.SkillList ?? new List<App.Model.Master.Skill>();
            for (int i = 0; i < skills.Count; i++)
            {
                var skill = new BattleSkill(skills[i], i, 0);
                skill.OnCast += SkillCastCallback;
                SkillList.Add(skill);
            }
        }

        public bool IsDead
        {
            get { return Model.Param.Hp <= 0; }
        }

        /// <summary>
        /// Takes damage from the target's HP, which stops at 0.
        /// </summary>
        public void ExecDamageSend(BattleCharacter target, int damage)
        {
            target.Model.Param.Hp = Math.Max(0, target.Model.Param.Hp - damage);
        }

        /// <summary>
        /// The AI aims at the first living enemy among the characters unless its target is still one.
        /// </summary>
        public void SetAI(List<BattleCharacter> characters, AiType type)
        {
            AiType = type;
            if (Target == null || Target.IsDead || !characters.Contains(Target) || !Model.IsEnemy(Target.Model))
            {
                Target = characters.Find(a => !a.IsDead && Model.IsEnemy(a.Model));
            }
        }

        /// <summary>
        /// Brings a fallen character back with the given HP.
        /// </summary>
        public void Revive(int hp)
        {
            if (!IsDead)
            {
                return;
            }
            Model.Param.Hp = Math.Min(hp, Model.Param.MaxHp);
        }

        /// <summary>
        /// Uses a held skill: a command use spends one command in stock, every use the skill's MP
        /// and one of its quantity. The result goes to the clients and an accepted skill is cast.
        /// </summary>
        public SkillModuleErrorType UseSkill(int skillId, bool byCommand = true, BattleCharacter target = null)
        {
            var skill = SkillList.Find(a => a.Model.Data != null && a.Model.Data.id == skillId);
            var error = SkillModuleErrorType.NotFound;
            if (skill != null)
            {
                bool ready = (!byCommand || Model.CommandStock > 0) && skill.Model.CoolWait <= 0 && skill.Model.Quantity > 0 && Model.Param.Mp >= skill.Model.Data.mp;
                error = ready ? AbilityCollection.OnSkillCast(this, skill) : SkillModuleErrorType.NotReady;
            }
            if (Manager != null)
            {
                Manager.Room.SendSkillUseResult(Model.Param.UserID, skillId, error);
            }
            if (error != SkillModuleErrorType.None)
            {
                return error;
            }
            if (target != null)
            {
                Target = target;
            }
            if (byCommand)
            {
                Model.CommandStock--;
            }
            Model.Param.Mp -= skill.Model.Data.mp;
            skill.Cast();
            return error;
        }

        /// <summary>
        /// Resolves a cast skill module by module: HP damage on the target enemy through the damage
        /// maths, HP heal on the caster through the heal maths; the clients get what each did.
        /// </summary>
        public void SkillCastCallback(BattleSkill skill)
        {
            var data = skill.Model.Data;
            var message = new SkillModuleMessage { UserID = Model.Param.UserID, SkillId = data.id };
            if (Manager != null && (Target == null || Target.IsDead || !Manager.Characters.Contains(Target)))
            {
                Target = Manager.Characters.Find(a => !a.IsDead && Model.IsEnemy(a.Model));
            }
            foreach (var module in data.module)
            {
                var damage = module.HpDamage;
                // A module without hp_damage keeps the count's unset value.
                if (damage.Count != int.MinValue && Target != null)
                {
                    int hits = Math.Max(1, damage.Count);
                    for (int i = 0; i < hits; i++)
                    {
                        int value = Model.Param.GetAttackDamage(data.damage_type == App.Model.Master.Skill.SkillDamageType.mag, damage.Param, damage.Add, damage.Mul,
                            damage.FixedType, damage.FixedAdd, damage.Max, (ElementType)module.Element, module.ElementLevel, (RaceType)module.Race, module.RaceLevel,
                            1, hits, damage.Accuracy, damage.Critical, damage.Random, damage.IgnoreDefense, damage.IgnoreDodge, damage.Metal,
                            AbilityCollection, Target.Model.Param, Target.AbilityCollection, data.id == Model.Param.AttackSkillId);
                        value = Target.AbilityCollection.OnDamage(value, Target, this);
                        ExecDamageSend(Target, value);
                        message.HpDamages.Add(new SkillModuleMessage.HpDamage { TargetID = Target.Model.Param.UserID, Value = value, IsCritical = Model.Param.IsCritical, IsDodge = Model.Param.IsDodge });
                    }
                }
                var heal = module.HpHeal;
                // A module without hp_heal keeps the add's unset value.
                if (heal.Add != int.MinValue)
                {
                    int value = AbilityCollection.OnHeal(Model.Param.GetHealPoint(heal.Add, heal.Mul, heal.FixedAdd, heal.Critical, heal.Random, AbilityCollection), this);
                    if (heal.Max > 0)
                    {
                        value = Math.Min(value, heal.Max);
                    }
                    Model.Param.Hp = Math.Min(Model.Param.MaxHp, Model.Param.Hp + value);
                    message.HpHeals.Add(new SkillModuleMessage.HpHeal { TargetID = Model.Param.UserID, Value = value, IsCritical = Model.Param.IsCritical });
                }
            }
            if (Manager != null)
            {
                Manager.Room.SendSkillExecute(message);
            }
        }
    }
}
