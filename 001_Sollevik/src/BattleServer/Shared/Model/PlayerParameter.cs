/*
 * Holds a player character's battle stats and builds them from a UserStatus. The UserStatus
 * constructor copies items and soul data, then SetParameter fills stats, resistances, skills,
 * attack skill and name from the status and the job master, refreshes fixedBaseParam from the
 * result and applies passive skills and skill-change boosts. fixedBaseParam is where LevelUp grows
 * MaxHp and MaxMp before copying them back to the live values. UpdateParam lets the base class
 * run, then clamps HP and MP to the new maxima. AddExp adds experience, asks the job level master
 * which level the total reaches, and calls LevelUp for the difference.
 */
using BattleServer.Shared.Logic;
using BattleServer.Shared.Message.Phase;
using BattleServer.Shared.UnityWrap;
using BattleServer.Shared.Util;
using System;
using System.Linq;
using App.Model.Master;
using App.Model.Users;
using Job = App.Model.Master.Job;
using Skill = App.Model.Skill;

namespace BattleServer.Shared.Model
{
    public class PlayerParameter : FinalParameter
    {
        public bool IsRetired;
        /// <summary>
        /// Cumulative job experience, seeded from the current job's exp; AddExp looks the level up
        /// from this total, not from the amount added.
        /// </summary>
        public int Exp;
        public int SoulID;
        public int SoulLV;
        /// <summary>
        /// JsonIgnore keeps state out of what JsonFx reads and writes; IsGPS below is excluded the
        /// same way.
        /// </summary>
        [JsonFx.JsonIgnore]
        public PartySyncState state;
        [JsonFx.JsonIgnore]
        public bool IsGPS;
        /// <summary>
        /// Set from status.items by the UserStatus constructor; the other constructors leave it
        /// null.
        /// </summary>
        public App.Model.Item[] items;

        /// <summary>
        /// Taken from status.reviveSkillCount in SetParameter; ReviveSkillCount subtracts the used
        /// count from it.
        /// </summary>
        public int ReviveSkillHaveCount;
        /// <summary>
        /// Store behind ReviveSkillUseCount; as a public field it can also be set directly,
        /// bypassing the property.
        /// </summary>
        public int _ReviveSkillUseCount;

        /// <summary>
        /// Passes null to the base and gives fixedBaseParam a fresh BasicParameter; every other
        /// constructor chains here or sets it itself, so fixedBaseParam is never left null after
        /// construction.
        /// </summary>
        public PlayerParameter() : base(null)
        {
            fixedBaseParam = new BasicParameter();
        }

        public PlayerParameter(BasicParameter param) : base(param)
        {
            fixedBaseParam = new BasicParameter();
            // Fills the new fixedBaseParam from this object's stats as the base constructor left
            // them.
            fixedBaseParam.UpdateByBasicParamater(this);
        }

        public PlayerParameter(int userID, int characterID)
            : this()
        {
            // Only the IDs are set; every stat keeps its default.
            this.UserID = userID;
            this.CharacterID = characterID;
        }

        public PlayerParameter(UserStatus status)
            : this()
        {
            // items, SoulID and SoulLV are copied here; SetParameter reads status.soul_id itself
            // rather than SoulID.
            this.items = status.items;
            this.SoulID = status.soul_id;
            this.SoulLV = status.soul_lv;
            this.SetParameter(status);
        }

        /// <summary>
        /// 蘇生スキルの使用可能回数
        /// </summary>
        public override int ReviveSkillCount
        {
            get
            {
                // Held minus used, e.g. 3 held and 1 used gives 2.
                return this.ReviveSkillHaveCount - this.ReviveSkillUseCount;
            }
        }

        /// <summary>
        /// 蘇生スキルの使用回数
        /// </summary>
        public override int ReviveSkillUseCount
        {
            get
            {
                return this._ReviveSkillUseCount;
            }
            set
            {
                this._ReviveSkillUseCount = value;
            }
        }

        public override bool IsPlayer
        {
            get
            {
                return true;
            }
        }

        public override int UpdateParam(Abilities abilities)
        {
            var addAbility = base.UpdateParam(abilities);
            // Clamps after the base has run, so HP and MP stay within whatever maxima it leaves:
            // HP 120 with MaxHp now 100 becomes 100, while HP 80 stays 80; the base's return value
            // is passed through unchanged.
            this.Hp = Math.Min(this.Hp, this.MaxHp);
            this.Mp = Math.Min(this.Mp, this.MaxMp);
            return addAbility;
        }

        public override int AddExp(int value)
        {
            this.Exp += value;
            //レベル処理
            var nextLevelData = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndExp(this.JobId, this.Exp);
            if (nextLevelData == null)
            {
                DebugWrap.LogError("PlayerParameter::AddExp(); error. job_level_master is null. JobID = " + this.JobId + ", Exp = " + this.Exp);
                // Exp stays increased but the level is unchanged and 0 is reported.
                return 0;
            }
            // e.g. Lv 5 and a returned jobLevel of 7 gives 2 and LevelUp(2); a jobLevel at or
            // below Lv gives 0 or less, which is returned as is without touching the level.
            var upLv = nextLevelData.jobLevel - this.Lv;
            if (upLv > 0)
            {
                this.LevelUp(upLv);
            }
            return upLv;
        }

        public override void LevelUp(int upLv)
        {
            //レベルアップ処理
            var curLevelData = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(this.JobId, this.Lv);
            var nextLevelData = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(this.JobId, this.Lv + upLv);
            if (nextLevelData == null)
            {
                DebugWrap.LogError(string.Format("JobLevel model not found. JobId={0}, Lv={1}, upLv={2}", this.JobId, this.Lv, upLv));
                // When the target row is missing nothing changes, Lv included.
                return;
            }

            this.fixedBaseParam.MaxHp += (int)(nextLevelData.basicStatus.hp - curLevelData.basicStatus.hp);
            this.fixedBaseParam.MaxMp += (int)(nextLevelData.basicStatus.mp - curLevelData.basicStatus.mp);
            // A level up fully restores HP and MP and sets the live maxima straight from the
            // baseline.
            this.Hp = this.MaxHp = this.fixedBaseParam.MaxHp;
            this.Mp = this.MaxMp = this.fixedBaseParam.MaxMp;
            // Lv moves last, after both rows were looked up with the old level.
            this.Lv = this.Lv + upLv;
        }

        private void SetParameter(UserStatus status)
        {

            // Every stat and resistance below comes from this derived BattleParams rather than
            // from raw status fields.
            App.Model.BattleParams bParam = App.Model.BattleParams.Create(status, -1);

            this.UserID = status.uid;
            this.CharacterID = status.cid;
            this.MaxHp = bParam.hp;
            this.MaxMp = bParam.mp;
            this.Atk = bParam.attack;
            this.MAtk = bParam.magic;
            this.MHeal = bParam.heal;
            this.Speed = bParam.speed;
            this.Accu = bParam.accuracy;
            this.Dodge = bParam.dodge;
            this.Crit = bParam.critical;
            this.Def = bParam.def_p;
            this.MDef = bParam.def_m;
            // MasterDataResistance.Resistanceの中身と一致させる
            this.StatusResist[53] = bParam.resistance_attack;
            this.StatusResist[54] = bParam.resistance_magic;
            this.StatusResist[45] = bParam.resistance_elem_fire;
            this.StatusResist[49] = bParam.resistance_elem_cold;
            this.StatusResist[50] = bParam.resistance_elem_thunder;
            this.StatusResist[48] = bParam.resistance_elem_wind;
            this.StatusResist[47] = bParam.resistance_elem_earth;
            this.StatusResist[46] = bParam.resistance_elem_water;
            this.StatusResist[51] = bParam.resistance_elem_saint;
            this.StatusResist[52] = bParam.resistance_elem_dark;
            this.StatusResist[34] = bParam.resistance_death;
            this.StatusResist[35] = bParam.resistance_petrification;
            this.StatusResist[36] = bParam.resistance_sleep;
            this.StatusResist[37] = bParam.resistance_poison;
            this.StatusResist[38] = bParam.resistance_confuse;
            this.StatusResist[39] = bParam.resistance_virus;
            this.StatusResist[40] = bParam.resistance_paralyses;
            this.StatusResist[41] = bParam.resistance_blind;
            this.StatusResist[42] = bParam.resistance_seal;
            this.StatusResist[43] = bParam.resistance_stun;
            this.StatusResist[44] = bParam.resistance_delusion;
            this.StatusResist[20] = bParam.resistance_phy_atk_down;
            this.StatusResist[22] = bParam.resistance_phy_def_down;
            this.StatusResist[21] = bParam.resistance_mag_atk_down;
            this.StatusResist[23] = bParam.resistance_mag_def_down;
            this.StatusResist[24] = bParam.resistance_heal_down;
            this.StatusResist[25] = bParam.resistance_agi_down;
            this.StatusResist[27] = bParam.resistance_dod_down;
            this.StatusResist[26] = bParam.resistance_accu_down;
            this.StatusResist[28] = bParam.resistance_crit_down;
            this.StatusResist[55] = bParam.resistance_race_humanoid;
            this.StatusResist[56] = bParam.resistance_race_beast;
            this.StatusResist[57] = bParam.resistance_race_plant;
            this.StatusResist[58] = bParam.resistance_race_aquatic;
            this.StatusResist[59] = bParam.resistance_race_bird;
            this.StatusResist[60] = bParam.resistance_race_insect;
            this.StatusResist[61] = bParam.resistance_race_undead;
            this.StatusResist[62] = bParam.resistance_race_inorganic;
            this.StatusResist[63] = bParam.resistance_race_evil;
            this.StatusResist[64] = bParam.resistance_race_holy;
            this.StatusResist[65] = bParam.resistance_race_dragon;
            this.StatusResist[66] = bParam.resistance_race_odin;
            // JobId comes from status.job_id, while the job master row, Exp and Lv come from
            // status.CurrentJob.
            this.JobId = status.job_id;
            this.Exp = status.CurrentJob.exp;
            App.Model.Master.Job job_master = MasterCacher<JobCacher, App.Model.Master.Job>.Instance().FindFromID(status.CurrentJob.job_id);
            this.Role = job_master.role;
            this.BaseHate = job_master.hate;
            // Empty slots with id 0 become null entries instead of being dropped, so positions are
            // kept: ids [5, 0, 7] give [skill 5, null, skill 7].
            this.SkillList = status.CurrentJob.skills.Select(skill =>
            {
                if (skill.id == 0)
                {
                    return null;
                }
                var skillMaster = MasterCacher<SkillCacher, App.Model.Master.Skill>.Instance().FindMasterFromID(skill.id);
                return skillMaster;
            }).ToList();
            // 必殺スキル

            this.SpecialSkillList = status.CurrentJob.SpecialSkills.Select(skill =>
            {
                // As in SkillList, an id of 0 keeps its slot as null.
                if (skill.id == 0)
                {
                    return null;
                }
                var skillMaster = MasterCacher<SkillCacher, App.Model.Master.Skill>.Instance().FindMasterFromID(skill.id);
                return skillMaster;
            }).ToList();

            // ソウル武器またはメイン武器があれば、通常攻撃スキルはそちらから設定する
            if (status.soul_id != 0 && status.artifacts.ContainsKey(Artifact.Position.anima.ToString()))
            {
                // The anima artifact counts only when soul_id is non-zero; otherwise the main
                // weapon is tried.
                this.AttackSkill = MasterCacher<SkillCacher, App.Model.Master.Skill>.Instance().FindMasterFromID(status.artifacts[Artifact.Position.anima.ToString()].Master.autoattack_skill_id);
            }
            else if (status.artifacts.ContainsKey(Artifact.Position.mainweapon.ToString()))
            {
                this.AttackSkill = MasterCacher<SkillCacher, App.Model.Master.Skill>.Instance().FindMasterFromID(status.artifacts[Artifact.Position.mainweapon.ToString()].Master.autoattack_skill_id);
            }
            // Covers both no usable artifact and a lookup that found nothing, so an anima whose
            // skill is missing falls to skill ID 10 here, not to the main weapon.
            if (this.AttackSkill == null)
            {
                this.AttackSkill = MasterCacher<SkillCacher, App.Model.Master.Skill>.Instance().FindMasterFromID(10);
            }
            this.Name = status.nickname;


            // HP and MP start full, before the baseline is taken.
            this.Hp = this.MaxHp;
            this.Mp = this.MaxMp;

            this.Lv = status.CurrentJob.level;
            // The baseline is taken after stats, HP, MP and Lv are set and before passive skills
            // and skill-change boosts are applied.
            this.fixedBaseParam.UpdateByBasicParamater(this);
            this.SetPassiveSkills(bParam.passive_skills, status.artifacts, status.job_id);
            this.SetSkillChangeBoosts(bParam.change_skill_passive_skills);

            this.ReviveSkillHaveCount = status.reviveSkillCount;

            VoiceId = status.avatar.voice;
        }
    }
}
