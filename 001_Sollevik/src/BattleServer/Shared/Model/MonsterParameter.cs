/*
 * Extends FinalParameter with the identity of a monster or NPC master record. It stores only ids
 * and levels, so the master object can be looked up again when needed. The main constructor copies
 * those ids, marks the unit offline, takes the first master skill as its attack skill, copies role
 * and base hate from the job master and initializes the passive totals. Size, scale and metal
 * status come from the resolved master, and drop rarity from the stored value.
 */
using BattleServer.Shared.Logic;
using App.Model.Master;
using JsonFx;

namespace BattleServer.Shared.Model
{
	/**
	 * 倒すと経験値やW虹が貰えるモンスターのパラメータを持っています。
	 */
	[System.Serializable]
	public class MonsterParameter : FinalParameter
	{
		public bool is_npc;
		public int monster_id;
		public int monster_level;
		public int monster_level_id;
		[System.NonSerialized, JsonIgnore]
		private App.Model.Master.Monster monster_master_;

		public App.Model.Master.Monster monster
		{
			get
			{
				// NPCs are looked up by id and level in the NPC cache, others by level id. A null
				// result is not cached, so the lookup repeats.
				if(monster_master_ == null)
				{
					if(is_npc)
					{
						monster_master_ = MasterCacher<NpcCacher, App.Model.Master.NpcBase>.Instance().FindFromIDAndLevel(monster_id, monster_level);
					}
					else
					{
						monster_master_ = MasterCacher<MonsterCacher, App.Model.Master.MonsterBase>.Instance().FindFromLevelId(monster_level_id);
					}
				}
				return monster_master_;
			}
		}

		public RarityType dropRarity;

		public override RarityType DropRarity
		{
			get
			{
				return this.dropRarity;
			}
		}

		public override bool IsMetal
		{
			// Any nonzero is_metal counts as metal, and the master must resolve.
			get { return this.monster.is_metal != 0; }
		}

		public MonsterParameter(BasicParameter basicParam, App.Model.Master.Monster monsterMaster, RarityType dropRarity)
			: base(basicParam)
		{
			// This type check decides which cache the monster getter uses.
			this.is_npc = monsterMaster is App.Model.Master.Npc;
			this.monster_id = monsterMaster.id;
			this.monster_level = monsterMaster.level;
			this.monster_level_id = monsterMaster.level_id;
			this.dropRarity = dropRarity;

			this.IsOnline = false;				// モンスターはオンラインのデータではない

			// The monster getter runs here, so the master lookup must succeed. An empty skill list
			// leaves AttackSkillId at 0.
			if (this.monster.skill_ids.Length > 0)
			{
				this.AttackSkillId = this.monster.skill_ids[0];
			}
			
			App.Model.Master.Job job = MasterCacher<JobCacher, App.Model.Master.Job>.Instance().FindFromID(this.monster.job_id);
			if (job != null)
			{
				this.Role = job.role;
				this.BaseHate = job.hate;
			}
			
			// Passing null skills gives an empty passive list but still fills the hate and plasma
			// dictionaries with starting values.
			this.SetPassiveSkills(null, null, 0);
		}

		public MonsterParameter(App.Model.Master.Monster monster, RarityType dropRarity)
			: this(new BasicParameter(monster), monster, dropRarity)
		{
		}

		/// <summary>
		/// Leaves fixedBaseParam null and every id at its default, so monster only resolves after
		/// the fields are assigned.
		/// </summary>
		public MonsterParameter() : base(null)
		{
			
		}


		public App.Model.Master.Monster GetMonsterData()
		{
			return this.monster;
		}

		/// <summary>
		/// サイズを取得する
		/// </summary>
		/// <returns>size value</returns>
		public override int GetSize()
		{
			return this.monster.size;
		}

		/// <summary>
		/// スケールを取得する
		/// </summary>
		/// <returns>scale value</returns>
		public override float GetScale()
		{
			return this.monster.scale;
		}

		/// <summary>
		/// デバッグ用
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return string.Format("hp={0}, max hp={1}, mp={2}, max mp={3}", Hp, MaxHp, Mp, MaxMp);
		}
	}
}
