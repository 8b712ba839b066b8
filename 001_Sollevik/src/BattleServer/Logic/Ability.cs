/*
 * Holds a status effect's type, strength, source and remaining timer, with virtual hooks that take
 * a value and return it adjusted: damage, heal, hit, critical and resist chances, attack interval
 * and cool time saving. This base passes every value through unchanged and never blocks a cast.
 * Duplicate makes the copy a single holder keeps.
 */
using BattleServer.Shared.Message.SkillModule;
using BattleServer.Shared.Model;

namespace BattleServer.Logic
{
    /// <summary>
    /// A status effect held by a battle character. Each hook leaves its value unchanged unless a
    /// subclass overrides it.
    /// </summary>
    public class Ability
    {
        public StatusType Type;
        public int Value;
        public object Source;
        public float Timer;
        /// <summary>
        /// Left out of JSON, so the character it points to is not written out with the effect.
        /// </summary>
        [JsonFx.JsonIgnore]
        public BattleCharacterModel SourceCharacter;

        public Ability(StatusType type, int value, object source)
        {
            Type = type;
            Value = value;
            Source = source;
        }

        public virtual bool isGood
        {
            get { return false; }
        }

        public virtual float TimeLimit
        {
            get { return 0; }
        }

        public virtual bool IsStage
        {
            get { return false; }
        }

        public virtual int GroupId
        {
            // By default, effects of the same type share a group, keyed by the type's numeric
            // value.
            get { return (int)Type; }
        }

        public virtual string NameStringKey
        {
            // The key is the type's enum name appended to StatusType.
            get { return "StatusType" + Type; }
        }

        /// <summary>
        /// A copy for one holder, its timer full, given by the character that sourced it.
        /// </summary>
        public virtual Ability Duplicate(BattleCharacterModel sourceCharacter)
        {
            // MemberwiseClone is shallow: the copy shares the same Source object. The timer starts
            // at TimeLimit, which is zero in this base class.
            var ability = (Ability)MemberwiseClone();
            ability.Timer = TimeLimit;
            ability.SourceCharacter = sourceCharacter;
            return ability;
        }

        public virtual int OnDamage(int damage, BattleCharacter character, BattleCharacter damageSourceCharacter)
        {
            return damage;
        }

        public virtual void OnUpdateParam(FinalParameter param)
        {
        }

        public virtual float OnCalcHitProbability(float probability)
        {
            return probability;
        }

        public virtual float OnCalcCriticalProbability(float probability)
        {
            return probability;
        }

        public virtual float OnCalcResistProbability(float probability)
        {
            return probability;
        }

        public virtual float OnCalcAutoAttackInterval(float interval)
        {
            return interval;
        }

        public virtual float OnCalcCoolTimeSavingRate(float savingRate, BattleSkillModel skill)
        {
            return savingRate;
        }

        public virtual int OnHeal(int heal, BattleCharacter character)
        {
            return heal;
        }

        /// <summary>
        /// Returning None lets the cast go ahead.
        /// </summary>
        public virtual SkillModuleErrorType OnSkillCast(BattleCharacter character, BattleSkill skill)
        {
            return SkillModuleErrorType.None;
        }

        public virtual void OnAutoAttackInterval(BattleCharacter character)
        {
        }
    }
}
