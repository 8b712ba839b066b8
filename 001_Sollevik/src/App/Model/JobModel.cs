/*
 * Holds one job's state as read from JSON under short key names, and derives level, experience-bar
 * and skill data by looking up the job and job-level master tables through their cachers. AddExp
 * raises experience but caps it at the threshold of the job's maximum level. TryLevelUp then sets
 * the level from that experience, so experience should be added before levelling is tried.
 * CalculateJobExpBar and NeedExp both measure progress between the current level's threshold row
 * and the next one. SpecialSkills is built fresh on each read from the equipped artifacts.
 */
using System.Linq;
using App.Model.Artifact;
using App.Model.Master;
using BattleServer.Shared.Logic;
using BattleServer.Shared.UnityWrap;
using JsonFx;

namespace App.Model
{
	public class JobModel : ModelBase
	{
		public const int DEFAULT_LEVEL = 1;

		[JsonName(Name = "ji")]
		public int id;

		[JsonName(Name = "jl")]
		public int level;

		[JsonName(Name = "jx")]
		public int exp;

		/// <summary>
		/// スキルポイント
		/// </summary>
		[JsonName(Name = "sp")]
		public int skill_point;

		/// <summary>
		/// 装備
		/// </summary>
		[JsonName(Name = "eq")]
		public EquipmentStatus equipment;

		/// <summary>
		/// 装飾
		/// </summary>
		[JsonName(Name = "dr")]
		public EquipmentStatus dress;

		/// <summary>
		/// スキル
		/// </summary>
		[JsonName(Name = "sl")]
		public Skill[] skills;

		/// <summary>
		/// 総合力
		/// </summary>
		[JsonName(Name = "tp")]
		public int totalPower;


		/// <summary>
		/// ジョブランキング
		/// </summary>
		[JsonName(Name = "jr")]
		public int jobRank;

		/// <summary>
		/// Read-only aliases over id, level and exp; the derived members below read through these.
		/// </summary>
		public int job_id
		{
			get { return id; }
		}

		public int job_level
		{
			get { return level; }
		}

		public int job_exp
		{
			get { return exp; }
		}

		/// <summary>
		/// Looked up from the job cacher on every access rather than stored, so isMaxLevel repeats
		/// this lookup each time.
		/// </summary>
		public App.Model.Master.Job Master
		{
			get { return MasterCacher<JobCacher, App.Model.Master.Job>.Instance().FindMasterFromID(job_id); }
		}

		/// <summary>
		/// ジョブランキング
		/// </summary>
		public string RankingIcon
		{
			get
			{
				// Ranks 1 to 3 each get their own icon, and higher ranks share bracket icons; for
				// example, rank 42 fails every check up to 10 and returns the best50 icon. A rank
				// of 0 or below also passes the first <= 10 test and gets best10.
				if (jobRank == 1)
				{
					return "icon_rank_best1";
				}
				else if (jobRank == 2)
				{
					return "icon_rank_best2";
				}
				else if (jobRank == 3)
				{
					return "icon_rank_best3";
				}
				else if (jobRank <= 10)
				{
					return "icon_rank_best10";
				}
				else if (jobRank <= 50)
				{
					return "icon_rank_best50";
				}
				else if (jobRank <= 100)
				{
					return "icon_rank_best100";
				}
				else if (jobRank <= 300)
				{
					return "icon_rank_best300";
				}
				else if (jobRank <= 1000)
				{
					return "icon_rank_best1000";
				}
				else
				{
					return "icon_rank_best1001";
				}
			}
		}

		/// <summary>
		/// 経験値追加
		/// </summary>
		public void AddExp(int exp)
		{
			// When experience already sits at the cap, the call does nothing at all.
			if (this.CanAddExp())
			{
				this.exp = this.exp + exp;
				App.Model.Master.Job job = MasterCacher<JobCacher, App.Model.Master.Job>.Instance().FindMasterFromID(this.id);
				JobLevel jobLevelMax = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(this.id, job.level_max);
				// Clamp to the max-level threshold; for example, with a cap of 5000, an exp of
				// 4900 plus 300 gives 5200, which is cut back to 5000.
				if (this.exp > jobLevelMax.exp)
				{
					this.exp = jobLevelMax.exp;
				}
			}
		}

		public bool CanAddExp()
		{
			App.Model.Master.Job job = MasterCacher<JobCacher, App.Model.Master.Job>.Instance().FindMasterFromID(id);
			JobLevel jobLevelMax =
				ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(id, job.level_max);
			// The comparison is strict, so experience exactly equal to the max-level threshold
			// counts as full.
			return jobLevelMax.exp > exp;
		}

		/// <summary>
		/// レベルアップ判定
		/// </summary>
		public bool CanLevelUp()
		{
			// Finds the level row that matches the current experience and reports whether it is
			// above the stored level, without changing anything.
			JobLevel level = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndExp(id, exp);
			return level.jobLevel > this.level;
		}

		/// <summary>
		/// レベルアップ判定
		/// </summary>
		public bool TryLevelUp()
		{
			JobLevel level = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndExp(id, exp);
			bool ret = (level.jobLevel > this.level);
			// The level is overwritten even when it is not raised, so the stored level always ends
			// up matching the row found for the current experience; only a rise returns true.
			this.level = level.jobLevel;
			return ret;
		}

		/// <summary>
		/// ゲージ計算
		/// </summary>
		/// <returns>ゲージ量(0~1)</returns>
		public float CalculateJobExpBar()
		{
			int jobLevel = this.job_level;
			// At max level the bar shows empty (0), not full.
			if (this.isMaxLevel)
				return 0f;
			JobLevel nextLevel = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(this.id, jobLevel + 1);
			JobLevel currentLevel = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(this.id, jobLevel);
			if (nextLevel == null || currentLevel == null)
			{
				DebugWrap.LogError("CalculateJobExpBar Error id:" + this.id + ", jobLevel=" + jobLevel);
				return 0f;
			}
			// Progress is measured from the current level's threshold; for example, thresholds of
			// 100 and 300 with exp 150 give 50 / 200 = 0.25.
			int expInLevel = this.job_exp - currentLevel.exp;
			int levelExpSpan = nextLevel.exp - currentLevel.exp;
			return (float)expInLevel / levelExpSpan;
		}

		public bool isMaxLevel
		{
			// Uses >=, so a level above the master's maximum also counts as max.
			get { return this.job_level >= this.Master.level_max; }
		}

		/// <summary>
		/// 次のレベルアップまでの必要経験値
		/// </summary>
		public int NeedExp()
		{
			int jobLevel = this.job_level;
			if (this.isMaxLevel)
				return 0;
			JobLevel nextLevel = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(this.id, jobLevel + 1);
			JobLevel currentLevel = ArrayMasterCacher<JobLevelCacher, JobLevel>.Instance().FindFromJobIdAndLevel(this.id, jobLevel);
			int expInLevel = this.job_exp - currentLevel.exp;
			int levelExpSpan = nextLevel.exp - currentLevel.exp;
			// This equals the next threshold minus the current exp; with thresholds of 100 and 300
			// and exp 150, it returns 200 - 50 = 150.
			return levelExpSpan - expInLevel;
		}

		public Skill[] SpecialSkills
		{
			get
			{
				// Only artifact slots with a non-null value are kept, and each is resolved to its
				// artifact master by id.
				var artifactMasters =
					equipment
					.artifacts
					.Where(a => a.Value != null)
					.Select(a => MasterCacher<ArtifactCacher, App.Model.Master.Artifact>.Instance().FindFromID(a.Value.artifactMasterId));

				var animaPosition = App.Model.Master.Artifact.Position.anima;
				// Artifacts whose master was not found, or that sit in the anima position, add no
				// skills.
				var activeSkillIds = artifactMasters
					.Where(artifact => artifact != null && artifact.position != animaPosition)
					.Select(artifact => artifact.activeSkillIds);

				// Flattens every remaining artifact's active skill id array into one list, in
				// artifact order, keeping duplicate ids.
				var skillids = activeSkillIds
					.Where(_skillIds => _skillIds != null)
					.Aggregate(new System.Collections.Generic.List<int>(),
						(list, arr) =>
						{
							list.AddRange(arr);
							return list;
						})
					.ToArray();
				// Each id becomes a new Skill with only its id set.
				return skillids
					.Select(id => new Skill() { id = id }).ToArray();
			}
		}
	}
}
