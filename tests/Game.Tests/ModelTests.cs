using System.Collections.Generic;
using App.Model;
using App.Model.Master;
using App.Model.Users;
using BattleServer.Logic;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Model;
using Xunit;
using UserArtifact = App.Model.Artifact.Artifact;

namespace Game.Tests
{
	public class ModelTests
	{
		public ModelTests()
		{
			// Masters must be in place before any cacher is first read.
			ModelMasters.Use();
		}

		/// <summary>
		/// Job level 2 with 120 exp, sword at level 6 and helm at level 1. The second skill is
		/// empty, so SkillIds reads 10, 0.
		/// </summary>
		static PlayerParameter Player()
		{
			var status = new UserStatus
			{
				uid = 1, cid = 2, nickname = "Hero", job_id = 1,
				avatar = new App.Model.Avatar { voice = "v01" },
				artifacts = new Dictionary<string, UserArtifact>
				{
					{ "mainweapon", new UserArtifact { artifactId = 9001, artifactMasterId = 100, level = 6 } },
					{ "head", new UserArtifact { artifactId = 9002, artifactMasterId = 101, level = 1 } },
				},
			};
			var equipment = new App.Model.Artifact.EquipmentStatus { artifacts = status.artifacts };
			status.jobs.Add(new JobModel { id = 1, level = 2, exp = 120, equipment = equipment, skills = new[] { new App.Model.Skill { id = 10 }, new App.Model.Skill() } });
			return new PlayerParameter(status);
		}

		static FinalParameter Fighter(int atk, int def)
		{
			var param = new FinalParameter(new BasicParameter { MaxHp = 2000, Atk = atk, Def = def, MHeal = 40 });
			// Starts at full hp, so the stage tests can count down from 2000.
			param.Hp = param.MaxHp;
			return param;
		}

		[Fact]
		public void PlayerParametersComeFromJobLevelEquipmentSeriesAndPassives()
		{
			var player = Player();
			// job level 2 (1300) + sword at 6 of 11 on a linear curve (150) + helm (50)
			Assert.Equal(1500, player.MaxHp);
			Assert.Equal(1500, player.Hp);
			// Job level 2 gives 230. The sword at level 6 of 11 gives 10 + (30 - 10) × 0.5 = 20.
			Assert.Equal(230 + 20, player.Atk);
			// Fire resist 0.1 + 0.2 × 0.5 = 0.2 on the same linear curve.
			Assert.Equal(0.2f, player.StatusResist[(int)StatusType.ResFire], 4);
			Assert.Equal(App.Model.Master.Job.Role.TANK, player.Role);
			Assert.Equal(20, player.BaseHate);
			Assert.Equal(10, player.AttackSkillId);
			Assert.Equal(new[] { 10, 0 }, player.SkillIds);
			Assert.Equal("v01", player.VoiceId);
			// skill 21 is for job 2 only; 30 comes from the completed series
			Assert.Equal(new List<int> { 20, 30 }, player.PassiveSkillIds);
			Assert.Equal(0.1f, player.PassiveGuts, 4);
			Assert.Equal(5f, player.PassiveHateAdd[HateBoostTarget.damage]);
			// A pow of 0.2 on all targets gives a multiplier of 1 + 0.2.
			Assert.Equal(1.2f, player.PassiveHateMul[HateBoostTarget.damage], 4);
		}

		[Fact]
		public void SkillChangeBoostsOfTheSamePassiveMerge()
		{
			// Passive 30 changes skill 10 twice. Element levels add, 2 + 1 = 3, and damages
			// combine as 1.2 + 1.3 - 1 = 1.5.
			var boost = Player().SkillChangeBoosts.Get(10);
			Assert.Equal(1, boost.element);
			Assert.Equal(3, boost.elementLevel);
			Assert.Equal(1.5f, boost.damage, 4);
			Assert.Null(Player().SkillChangeBoosts.Get(11));
		}

		[Fact]
		public void JobExpLevelsThePlayerUpAndTheJobModelCapsIt()
		{
			var player = Player();
			// 120 + 200 = 320 passes the level 3 threshold of 250, which is one level up. MaxHp
			// becomes 1500 + 200 = 1700.
			Assert.Equal(1, player.AddExp(200));
			Assert.Equal(3, player.Lv);
			Assert.Equal(1700, player.MaxHp);
			Assert.Equal(1700, player.Hp);

			var job = new JobModel { id = 1, level = 1, exp = 40 };
			// 40 of the 100 needed for level 2, which also leaves 60 to go.
			Assert.Equal(0.4f, job.CalculateJobExpBar(), 4);
			Assert.Equal(60, job.NeedExp());
			job.AddExp(1000);
			// Exp stops at 250, the threshold of the last level.
			Assert.Equal(250, job.exp);
			Assert.True(job.TryLevelUp());
			Assert.Equal(3, job.level);
			Assert.False(job.CanAddExp());
			Assert.Equal(0f, job.CalculateJobExpBar());
		}

		[Fact]
		public void MonsterAndNpcParametersComeFromTheirOwnMasters()
		{
			var monster = new MonsterParameter(MonsterCacher.Instance().FindFromLevelId(5003), RarityType.rare);
			Assert.False(monster.is_npc);
			Assert.Equal(900, monster.MaxHp);
			Assert.Equal("Slime", monster.Name);
			Assert.Equal(RaceType.Beast, monster.Race);
			Assert.Equal(-0.5f, monster.StatusResist[(int)StatusType.ResFire]);
			Assert.Equal(10, monster.AttackSkillId);
			Assert.Equal(App.Model.Master.Job.Role.TANK, monster.Role);
			Assert.True(monster.IsMetal);
			Assert.Equal(1.5f, monster.GetScale());

			var npc = new MonsterParameter(NpcCacher.Instance().FindFromIDAndLevel(600, 5), RarityType.none);
			Assert.True(npc.is_npc);
			Assert.Equal(800, npc.MaxHp);
			// The NPC master lists no skills.
			Assert.Equal(0, npc.AttackSkillId);
			Assert.Same(NpcCacher.Instance().FindFromIDAndLevel(600, 5), new MonsterParameter { is_npc = true, monster_id = 600, monster_level = 5 }.monster);
		}

		[Fact]
		public void AttackDamageHealAndStatusHit()
		{
			var attacker = Fighter(300, 0);
			var defender = Fighter(0, 100);
			defender.StatusResist[(int)StatusType.ResFire] = 0.5f;
			// (300 - 100 × 0.5) × (1 - 0.5) × 1.2 for element level 1
			Assert.Equal(150, attacker.GetAttackDamage(false, SkillModule.ReferencedParameterType.Default, 0, 1, 0, 0, 0, ElementType.Fire, 1, RaceType.None, 0, 0, 0, 0, 1, 0, false, false, 0, new Abilities(), defender, new Abilities(), true));
			Assert.False(attacker.IsDodge);
			// magic uses MDef and ResMag; a fixed add and a second target scale in
			defender.StatusResist[(int)StatusType.ResMag] = 0.5f;
			Assert.Equal(32, attacker.GetAttackDamage(true, SkillModule.ReferencedParameterType.PhyAtk, 0, 0.1f, (int)SkillModule.UpperRateType.Fixed, 50, 0, ElementType.None, 0, RaceType.None, 0, 2, 0, 0, 1, 0, true, false, 0, new Abilities(), defender, null, true));

			Assert.Equal(105, attacker.GetHealPoint(10, 1.5f, 30, 1, 0, new Abilities()));

			defender.StatusResist[(int)StatusType.ResSleep] = 1.3f;
			Assert.False(attacker.JudgeStatus(StatusType.ResSleep, 1.3f, false, null, defender));
			Assert.True(attacker.JudgeStatus(StatusType.ResSleep, 1.3f, true, null, defender));
		}

		static int Hit(FinalParameter attacker, FinalParameter defender, ElementType element, RaceType race, int maxDamage = 0, int metalAdd = 0)
		{
			return attacker.GetAttackDamage(false, SkillModule.ReferencedParameterType.Default, 0, 1, 0, 0, maxDamage, element, 1, race, 1, 0, 0, 0, 1, 0, false, false, metalAdd, new Abilities(), defender, null, true);
		}

		[Fact]
		public void AttackDamageRules()
		{
			var attacker = Fighter(300, 0);
			var defender = Fighter(0, 100);
			defender.StatusResist[(int)StatusType.ResFire] = 0.5f;
			// a stacked element of the same kind raises its level (table 1.5) and is spent
			attacker.InstantElement = ElementType.Fire;
			// (300 - 50) × 0.5 × 1.5 = 187.5, kept as 187.
			Assert.Equal(187, Hit(attacker, defender, ElementType.Fire, RaceType.None));
			Assert.Equal(ElementType.None, attacker.InstantElement);
			// maxDamage caps the hit.
			Assert.Equal(100, Hit(attacker, defender, ElementType.Fire, RaceType.None, maxDamage: 100));
			// a race the defender has multiplies by the race table
			defender.Race = RaceType.Beast | RaceType.Bird;
			// Without an element, 250 × the first race rate 1.3 = 325. Plant is not among the
			// defender's races, so it stays 250.
			Assert.Equal(325, Hit(attacker, defender, ElementType.None, RaceType.Beast));
			Assert.Equal(250, Hit(attacker, defender, ElementType.None, RaceType.Plant));
			// the defender resists the attacker's own race
			attacker.Race = RaceType.Bird;
			defender.StatusResist[(int)StatusType.RaceBird] = 0.2f;
			// A RaceBird resist of 0.2 against a Bird attacker gives 250 × 0.8 = 200.
			Assert.Equal(200, Hit(attacker, defender, ElementType.None, RaceType.Plant));
			// a metal monster takes 1 + metalAdd from a normal hit
			var slime = new MonsterParameter(MonsterCacher.Instance().FindFromLevelId(5003), RarityType.none);
			Assert.Equal(3, Hit(attacker, slime, ElementType.None, RaceType.None, metalAdd: 2));
		}

		[Fact]
		public void StageAbilitiesTakeEffect()
		{
			var elements = new Dictionary<StageStatusType, ElementType>
			{
				{ StageStatusType.FireUp, ElementType.Fire }, { StageStatusType.WaterUp, ElementType.Water },
				{ StageStatusType.EarthUp, ElementType.Earth }, { StageStatusType.WindUp, ElementType.Wind },
				{ StageStatusType.ColdUp, ElementType.Cold }, { StageStatusType.ThunderUp, ElementType.Thunder },
				{ StageStatusType.LightUp, ElementType.Light }, { StageStatusType.DarkUp, ElementType.Dark },
			};
			foreach (var pair in elements)
			{
				var ability = StageAbility.Create(new StageAbilityModule { type = pair.Key });
				var param = Fighter(300, 0);
				var abilities = new Abilities();
				abilities.AbilityList.Add(ability);
				param.UpdateParam(abilities);
				Assert.Equal((int)pair.Key, ability.GroupId);
				// Each element-up raises its own element's boost level by 1 and leaves the others
				// at 0.
				Assert.Equal(1, param.BoostElementLevel[(int)pair.Value]);
				Assert.Equal(1, System.Linq.Enumerable.Sum(param.BoostElementLevel));
			}

			var character = new BattleCharacter();
			character.Model.Param = Fighter(0, 0);
			StageAbility.Create(new StageAbilityModule { type = StageStatusType.Volcano, damage = 0.05f }).OnAutoAttackInterval(character);
			// 5% of 2000 max hp per auto-attack interval.
			Assert.Equal(1900, character.Model.Param.Hp);
			StageAbility.Create(new StageAbilityModule { type = StageStatusType.Thicket }).OnSkillCast(character, new BattleSkill());
			// Thicket costs 0.1 of max hp per cast, from stageCondition: 200.
			Assert.Equal(1700, character.Model.Param.Hp);
			// Marsh multiplies the interval by 1.5 and snow halves the cool-time saving.
			Assert.Equal(3f, StageAbility.Create(new StageAbilityModule { type = StageStatusType.Marsh }).OnCalcAutoAttackInterval(2));
			Assert.Equal(0.1f, StageAbility.Create(new StageAbilityModule { type = StageStatusType.SnowMountain }).OnCalcCoolTimeSavingRate(0.2f, null));
			var miasma = StageAbility.Create(new StageAbilityModule { type = StageStatusType.Miasma, recoverRate = 0.5f, recoverAddValue = 10, recoverMaxLimit = 200 });
			// 100 × 0.5 + 10 = 60. For 500 the result of 260 is capped at 200.
			Assert.Equal(60, miasma.OnHeal(100, character));
			Assert.Equal(200, miasma.OnHeal(500, character));
			Assert.Null(StageAbility.Create(new StageAbilityModule { type = StageStatusType.None }));
		}

		[Fact]
		public void ArtifactGrowthAtALevelAndItsCosts()
		{
			var sword = ArtifactCacher.Instance().FindFromID(100);
			var status = sword.growthParams.basicStatus.CalcParams(6, sword.level_max, sword.GetExponent());
			Assert.Equal(150, status.hp);
			Assert.Equal(20, status.attack_physical);
			Assert.Equal(0.2f, sword.growthParams.resistance.CalcParams(6, sword.level_max, sword.GetExponent()).resistance_elem_fire, 4);
			// Level 2's sell price 6 plus rarity 1's 50.
			Assert.Equal(56, App.Model.Master.Artifact.GetSellLupi(2, 1));
			// Level 1's 10 plus level 2's 20.
			Assert.Equal(30, App.Model.Master.Artifact.GetEnhanceLupi(1, 2));
			Assert.Equal(300, App.Model.Master.Artifact.GetEvolveLupi(1, 2));
			Assert.Equal(21, App.Model.Master.Artifact.GetSynthesizeLupi(1, 2));
			Assert.Equal(new[] { sword, ArtifactCacher.Instance().FindFromID(101) }, ArtifactSeriesCacher.Instance().FindFromID(7).Artifacts);
			// the series lists master ids, not the ids of owned artifacts
			Assert.True(sword.Series.HasSeriesBonus(new UserArtifact { artifactId = 9001, artifactMasterId = 100 }));
			Assert.False(sword.Series.HasSeriesBonus(new UserArtifact { artifactId = 100, artifactMasterId = 5 }));
		}

		[Fact]
		public void ResistanceLookupAndLabels()
		{
			var resistance = new Resistance { resistance_elem_fire = -0.2f, resistance_elem_dark = 0.1f, resistance_death = 0.3f };
			Assert.Equal(-0.2f, resistance.GetValueByType(StatusType.ResFire));
			Assert.Equal(0f, resistance.GetValueByType(StatusType.ResVirus));
			Assert.Equal(new[] { StatusType.ResFire }, resistance.GetWeaknessElemType());
			// Strong types are ordered by value: death (0.3) before dark (0.1).
			Assert.Equal(new[] { StatusType.ResDeath, StatusType.ResDark }, resistance.GetStrongType());
			Assert.Equal("ResistanceShortFire", Resistance.GetLocalizationKey(StatusType.ResFire));
			var label = resistance.GetLabel("{0}");
			Assert.Equal("StatusTypeResDeath", label.key);
			// The label shows the largest resistance, 0.3 as a percent.
			Assert.Equal("30", label.value);
		}

		[Fact]
		public void AvatarColorIsFoundByIdAndPart()
		{
			// The hair row is chosen even though the eye row shares id 4.
			Assert.Equal("#aa5500", AvatarColor.GetMaster<AvatarColor.HairColor>(4, AvatarColor.AvatarColorPart.hair).color);
		}

		[Fact]
		public void SkillModuleViewReadsTheEffectTime()
		{
			Assert.Equal(1.5f, JsonFx.JsonReader.Deserialize<SkillModuleView.HitEffect>("{\"eff_time\":1.5}").EffectTime);
		}
	}
}
