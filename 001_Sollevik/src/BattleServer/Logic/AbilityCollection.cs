using BattleServer.Shared.Logic;
using BattleServer.Shared.Message.SkillModule;
using BattleServer.Shared.Model;

namespace BattleServer.Logic
{
    /// <summary>
    /// The abilities a battle character holds, with the hooks the battle itself runs through them.
    /// </summary>
    public class AbilityCollection : Abilities
    {
        /// <summary>
        /// Adds count copies of the ability, each sourced by the given character (none for null).
        /// </summary>
        public void AddCustomAbility(CustomAbility ability, BattleCharacter source, int count)
        {
            for (int i = 0; i < count; i++)
            {
                AbilityList.Add(ability.Duplicate(source == null ? null : source.Model));
            }
        }

        public int OnDamage(int damage, BattleCharacter character, BattleCharacter damageSourceCharacter)
        {
            AbilityList.ForEach(a => damage = a.OnDamage(damage, character, damageSourceCharacter));
            return damage;
        }

        public int OnHeal(int heal, BattleCharacter character)
        {
            AbilityList.ForEach(a => heal = a.OnHeal(heal, character));
            return heal;
        }

        public SkillModuleErrorType OnSkillCast(BattleCharacter character, BattleSkill skill)
        {
            foreach (var ability in AbilityList.ToArray())
            {
                var error = ability.OnSkillCast(character, skill);
                if (error != SkillModuleErrorType.None)
                {
                    return error;
                }
            }
            return SkillModuleErrorType.None;
        }
    }
}
