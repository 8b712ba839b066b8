/*
 * Turns a stage's StageAbilityModule into the matching Ability subclass and offers a chance roll.
 * Create switches on the module's type and passes the module into the new ability so it can read
 * its settings; a null module or an unlisted type gives null. CanExecute is the roll Volcano makes
 * before dealing damage.
 */
using BattleServer.Logic;
using System;

namespace BattleServer.Shared.Model
{
    public class StageAbility
    {
        public StageAbility()
        {
        }
        public static Ability Create(Model.StageAbilityModule module)
        {
            if (module == null)
            {
                // Callers get null rather than an ability when no module is given.
                return null;
            }

            switch (module.type)
            {
                case Model.StageStatusType.Volcano:
                    return new StageAbilityVolcano(module);
                case Model.StageStatusType.SnowMountain:
                    return new StageAbilitySnowMountain(module);
                case Model.StageStatusType.Marsh:
                    return new StageAbilityMarsh(module);
                case Model.StageStatusType.Miasma:
                    return new StageAbilityMiasma(module);
                case Model.StageStatusType.Thicket:
                    return new StageAbilityThicket(module);
                case Model.StageStatusType.FireUp:
                    return new StageAbilityFireUp(module);
                case Model.StageStatusType.WaterUp:
                    return new StageAbilityWaterUp(module);
                case Model.StageStatusType.EarthUp:
                    return new StageAbilityEarthUp(module);
                case Model.StageStatusType.WindUp:
                    return new StageAbilityWindUp(module);
                case Model.StageStatusType.ColdUp:
                    return new StageAbilityColdUp(module);
                case Model.StageStatusType.ThunderUp:
                    return new StageAbilityThunderUp(module);
                case Model.StageStatusType.LightUp:
                    return new StageAbilityLightUp(module);
                case Model.StageStatusType.DarkUp:
                    return new StageAbilityDarkUp(module);
                default:
                    // Types not listed get no ability.
                    return null;
            }
        }

        public static bool CanExecute(float rate)
        {
            // Passes when a draw from 0 to 1 is at or below rate: with rate 0.25 a draw of 0.2
            // passes and 0.3 fails.
            return Util.Random.Range(0f, 1f) <= rate;
        }
    }
}
