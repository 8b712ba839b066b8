/*
 * Builds one job's battle stat sheet from the job level row and the master rows of the artifacts
 * given, through Create alone; the private helpers only write into the instance Create returns.
 * Basic stats go straight into fields that start at 0, while resistances are first summed in a
 * Resistance value and copied over once after the artifact loop. Passive skills are gathered as
 * ids and then resolved to master rows: artifact passives first, then completed series bonuses,
 * then passives from the job's skill slots.
 */
using System.Collections.Generic;
using App.Model.Master;
using App.Model.Users;
using BattleServer.Shared.Logic;

namespace App.Model
{
	/// <summary>
	/// A user's stats for battle in one job: the job level's stats plus each worn artifact's growth at
	/// its level, and the passive skills of the artifacts, their completed series and the job's slots.
	/// </summary>
	public class BattleParams
	{
		/// <summary>
		/// Summed by Add from 0: the job level's stats first, then each artifact's growth at its
		/// level.
		/// </summary>
		public int hp;
		public int mp;
		public int attack;
		public int magic;
		public int heal;
		public int speed;
		public int def_p;
		public int def_m;
		/// <summary>
		/// The float stats take BasicStatus's int values unchanged.
		/// </summary>
		public float accuracy;
		public float dodge;
		public float critical;

		/// <summary>
		/// These are not summed field by field; SetResistance copies them all at once from the
		/// combined Resistance, under names that differ, such as resistance_phy into
		/// resistance_attack.
		/// </summary>
		public float resistance_attack;
		public float resistance_magic;
		public float resistance_elem_fire;
		public float resistance_elem_cold;
		public float resistance_elem_thunder;
		public float resistance_elem_wind;
		public float resistance_elem_earth;
		public float resistance_elem_water;
		public float resistance_elem_saint;
		public float resistance_elem_dark;
		public float resistance_death;
		public float resistance_petrification;
		public float resistance_sleep;
		public float resistance_poison;
		public float resistance_confuse;
		public float resistance_virus;
		public float resistance_paralyses;
		public float resistance_blind;
		public float resistance_seal;
		public float resistance_stun;
		public float resistance_delusion;
		public float resistance_phy_atk_down;
		public float resistance_phy_def_down;
		public float resistance_mag_atk_down;
		public float resistance_mag_def_down;
		public float resistance_heal_down;
		public float resistance_agi_down;
		public float resistance_dod_down;
		public float resistance_accu_down;
		public float resistance_crit_down;
		public float resistance_race_humanoid;
		public float resistance_race_beast;
		public float resistance_race_plant;
		public float resistance_race_aquatic;
		public float resistance_race_bird;
		public float resistance_race_insect;
		public float resistance_race_undead;
		public float resistance_race_inorganic;
		public float resistance_race_evil;
		public float resistance_race_holy;
		public float resistance_race_dragon;
		public float resistance_race_odin;

		/// <summary>
		/// Every passive in the order Create finds it; an id found twice, say on two artifacts, is
		/// added twice.
		/// </summary>
		public List<Master.Skill> passive_skills = new List<Master.Skill>();
		/// <summary>
		/// The part of passive_skills whose skills change other skills, in the same order.
		/// </summary>
		public List<Master.Skill> change_skill_passive_skills = new List<Master.Skill>();

		/// <summary>
		/// jobId -1 is the current job with the artifacts worn now; another id is that job with its
		/// own equipment.
		/// </summary>
		public static BattleParams Create(UserStatus status, int jobId)
		{
			// Any negative id, not only -1, takes the current job.
			JobModel job = jobId < 0 ? status.CurrentJob : status.jobs.Find(a => a.job_id == jobId);
			// The current job reads the artifacts worn now from status; another job reads the set
			// saved in its own equipment.
			Dictionary<string, Artifact.Artifact> artifacts = jobId < 0 ? status.artifacts : job.equipment.artifacts;
			var param = new BattleParams();

			// The job's stats at its level go in first, and artifact growth is added on top.
			JobLevel jobLevel = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(job.job_id, job.job_level);
			param.Add(jobLevel.basicStatus);

			var resistance = new Resistance();
			var passiveIds = new List<int>();
			// Kept without repeats, so each series bonus is checked and granted once.
			var seriesIds = new List<int>();
			foreach (Artifact.Artifact artifact in artifacts.Values)
			{
				// Empty slots and artifacts whose master row is not found add nothing.
				Master.Artifact master = artifact == null ? null : artifact.Master;
				if (master == null)
				{
					continue;
				}
				if (master.growthParams != null)
				{
					// One exponent shapes both the stat growth and the resistance growth of this
					// artifact, at its level against level_max.
					float exponent = master.GetExponent();
					if (master.growthParams.basicStatus != null)
					{
						param.Add(master.growthParams.basicStatus.CalcParams(artifact.level, master.level_max, exponent));
					}
					if (master.growthParams.resistance != null)
					{
						// Resistance's + operator yields a new combined value, so the sum is
						// reassigned each time.
						resistance = resistance + master.growthParams.resistance.CalcParams(artifact.level, master.level_max, exponent);
					}
				}
				if (master.passiveSkillIds != null)
				{
					passiveIds.AddRange(master.passiveSkillIds);
				}
				// series_id 0 means no series; three worn pieces of series 7 leave seriesIds as
				// [7].
				if (master.series_id != 0 && !seriesIds.Contains(master.series_id))
				{
					seriesIds.Add(master.series_id);
				}
			}
			foreach (int seriesId in seriesIds)
			{
				ArtifactSeries series = ArtifactSeriesCacher.Instance().FindFromID(seriesId);
				// The bonus is judged on the same artifact set used above; its contents are skill
				// ids joined to the passives.
				if (series != null && series.contents != null && series.CanGetSeriesBonus(artifacts))
				{
					passiveIds.AddRange(series.contents);
				}
			}
			// Set once, after every artifact's resistance is in, because SetResistance assigns
			// rather than adds.
			param.SetResistance(resistance);

			foreach (int id in passiveIds)
			{
				// AddPassive drops a null result, so an id without a master row adds nothing.
				param.AddPassive(SkillCacher.Instance().FindMasterFromID(id));
			}
			if (job.skills != null)
			{
				foreach (Skill skill in job.skills)
				{
					// Empty slots, null or id 0, are skipped; unlike artifact and series ids, slot
					// skills are kept only when their type is passive.
					Master.Skill master = skill == null || skill.id == 0 ? null : SkillCacher.Instance().FindMasterFromID(skill.id);
					if (master != null && master.type == Master.Skill.Type.passive)
					{
						param.AddPassive(master);
					}
				}
			}
			return param;
		}

		/// <summary>
		/// Adds each field into its match, e.g. attack_physical into attack and defance_physical
		/// into def_p.
		/// </summary>
		private void Add(BasicStatus status)
		{
			hp += status.hp;
			mp += status.mp;
			attack += status.attack_physical;
			magic += status.attack_magic;
			heal += status.heal_magic;
			speed += status.speed;
			def_p += status.defance_physical;
			def_m += status.defance_magic;
			accuracy += status.accuracy;
			dodge += status.dodge;
			critical += status.critical;
		}

		/// <summary>
		/// A change skill lands in both lists; a null skill in neither.
		/// </summary>
		private void AddPassive(Master.Skill skill)
		{
			if (skill == null)
			{
				return;
			}
			passive_skills.Add(skill);
			if (skill.IsChangeSkill)
			{
				change_skill_passive_skills.Add(skill);
			}
		}

		/// <summary>
		/// Assignments, not sums, so a second call would replace the first one's values.
		/// </summary>
		private void SetResistance(Resistance r)
		{
			resistance_attack = r.resistance_phy;
			resistance_magic = r.resistance_mag;
			resistance_elem_fire = r.resistance_elem_fire;
			resistance_elem_cold = r.resistance_elem_cold;
			resistance_elem_thunder = r.resistance_elem_thunder;
			resistance_elem_wind = r.resistance_elem_wind;
			resistance_elem_earth = r.resistance_elem_earth;
			resistance_elem_water = r.resistance_elem_water;
			resistance_elem_saint = r.resistance_elem_light;
			resistance_elem_dark = r.resistance_elem_dark;
			resistance_death = r.resistance_death;
			resistance_petrification = r.resistance_stone;
			resistance_sleep = r.resistance_sleep;
			resistance_poison = r.resistance_poison;
			resistance_confuse = r.resistance_confusion;
			resistance_paralyses = r.resistance_paralyses;
			resistance_blind = r.resistance_blind;
			resistance_seal = r.resistance_seal;
			resistance_stun = r.resistance_stun;
			resistance_delusion = r.resistance_delusion;
			resistance_phy_atk_down = r.resistance_phy_atk_down;
			resistance_phy_def_down = r.resistance_phy_def_down;
			resistance_mag_atk_down = r.resistance_mag_atk_down;
			resistance_mag_def_down = r.resistance_mag_def_down;
			resistance_heal_down = r.resistance_heal_down;
			resistance_agi_down = r.resistance_agi_down;
			resistance_dod_down = r.resistance_dod_down;
			resistance_accu_down = r.resistance_accu_down;
			resistance_crit_down = r.resistance_crit_down;
			resistance_race_humanoid = r.resistance_race_humanoid;
			resistance_race_beast = r.resistance_race_beast;
			resistance_race_plant = r.resistance_race_plant;
			resistance_race_aquatic = r.resistance_race_aquatic;
			resistance_race_bird = r.resistance_race_bird;
			resistance_race_insect = r.resistance_race_insect;
			resistance_race_undead = r.resistance_race_undead;
			resistance_race_inorganic = r.resistance_race_inorganic;
			resistance_race_evil = r.resistance_race_evil;
			resistance_race_holy = r.resistance_race_holy;
			resistance_race_dragon = r.resistance_race_dragon;
			resistance_race_odin = r.resistance_race_odin;
		}
	}
}
