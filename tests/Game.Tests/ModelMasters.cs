using System.IO;
using BattleServer.Shared.MasterData;

namespace Game.Tests
{
	/// <summary>
	/// One set of master files for every model test, written once before any cacher is read.
	/// </summary>
	static class ModelMasters
	{
		/// <summary>
		/// Test classes may run in parallel, so the first caller writes the masters while the
		/// others wait. After that the files are shared by the whole process.
		/// </summary>
		static readonly object gate = new object();
		static bool written;

		const string Status = "\"hp\":{0},\"mp\":100,\"attack_physical\":{1},\"attack_magic\":50,\"defance_physical\":100,\"defance_magic\":80,\"heal_magic\":40,\"speed\":30,\"dodge\":0,\"critical\":0,\"accuracy\":90";

		public static void Use()
		{
			lock (gate)
			{
				if (written)
					return;
				// A fresh folder per process, so runs at the same time do not overwrite each
				// other's files.
				string folder = Path.Combine(Path.GetTempPath(), "model-masters-" + System.Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(folder);
				void Write(string name, string json) => File.WriteAllText(Path.Combine(folder, name + ".json"), json);
				// A full status block with only hp and physical attack varied.
				string bs(int hp, int atk) => "{" + string.Format(Status, hp, atk) + "}";
				// Growth curves with every stat, as the gacha preview reads them: hp and physical attack from a fifth of their max, the rest 0.
				string growth(int hp, int atk) => "{\"bs\":{\"h\":{\"min\":" + hp / 5 + ",\"max\":" + hp + "},\"ap\":{\"min\":" + atk / 5 + ",\"max\":" + atk
					+ "},\"m\":{},\"am\":{},\"dp\":{},\"dm\":{},\"hm\":{},\"s\":{},\"d\":{},\"c\":{},\"ac\":{}}}";

				Write("ClientConfig", """
					{"accuracy":{"a":0,"n":1,"b":2000},"dodge":{"a":0,"n":1,"b":-1000},
					 "correctValue":{"crt":1.5,"def":0.5,"heal":1,"dmg":{"player":1,"enemy":1},"elements":[1.2,1.5,2.0],"races":[1.3,1.6],"whole":[1,0.8],"multi":[1,0.9]},
					 "stageCondition":{"marsh":1.5,"snow":0.5,"thicket":0.1},
					 "artifactConfig":{"bothHands":["twohand_sword"]},
					 "constant":{"artifactGrowthExponent":{"l":1,"m":2},"activeSkillMovieUrl":"https://movies.example/"}}
					""");
				Write("Job", """[{"id":1,"name":"Fighter","level_max":3,"hate":20,"role":"TANK"}]""");
				// Exp thresholds 0, 100 and 250. Level 3 is the job's level_max.
				Write("JobLevel", "[{\"job_id\":1,\"level\":1,\"exp\":0,\"bs\":" + bs(1000, 200) + "},"
					+ "{\"job_id\":1,\"level\":2,\"exp\":100,\"bs\":" + bs(1300, 230) + "},"
					+ "{\"job_id\":1,\"level\":3,\"exp\":250,\"bs\":" + bs(1500, 260) + "}]");
				Write("Skill", """
					[{"id":10,"name":"Attack"},
					 {"id":20,"type":"passive","passive_content":{"add":{"guts":0.1,"hate":{"target":"damage","pow":5}},"multi":{"hate":{"target":"all","pow":0.2}}}},
					 {"id":21,"type":"passive","job_ids":[2],"passive_content":{"add":{"guts":0.5}}},
					 {"id":30,"type":"passive","passive_content":{"change_skills":[
						{"skill_ids":[10],"element":1,"element_level":2,"damage":1.2},
						{"skill_ids":[10],"element":1,"element_level":1,"damage":1.3}]}},
					 {"id":40,"name":"Slash","module":[{"hp_damage":{"count":1,"mul":1.5}}]},
					 {"id":41,"name":"Crush","module":[{"hp_damage":{"count":1,"mul":100}}]},
					 {"id":42,"name":"Cure","module":[{"hp_heal":{"add":50}}]},
					 {"id":43,"name":"Flash","description":"Strikes twice","icon":"skill_flash"}]
					""");
				Write("Artifact", """
					[{"id":100,"name":"Sword","type":"onehand_sword","position":"mainweapon","autoattack_skill_id":10,"passive_skill_ids":[20,21],
					  "growth_type":"l","level_max":11,"series_id":7,
					  "growth_params":{"bs":{"h":{"min":100,"max":200},"ap":{"min":10,"max":30}},"re":{"fr":{"min":0.1,"max":0.3}}}},
					 {"id":101,"name":"Helm","type":"clothes","position":"head","growth_type":"m","level_max":11,"series_id":7,
					  "growth_params":{"bs":{"h":{"min":50,"max":50}}}},
					 {"id":110,"name":"Blade","female_name":"Blade F","type":"onehand_sword","position":"mainweapon","rarity":4,"level_max":50,
					  "active_skill_ids":[43],"job_ids":[1],"growth_params":GROWTH(500,80)},
					 {"id":111,"name":"Blade EX","type":"onehand_sword","position":"mainweapon","rarity":5,"level_max":70,
					  "active_skill_ids":[43],"job_ids":[1],"growth_params":GROWTH(700,120)},
					 {"id":120,"name":"Cap","type":"clothes","subtype":"clothes","position":"head","color_num":2,"growth_params":GROWTH(60,0)},
					 {"id":130,"name":"Wisp","type":"anima","rarity":3,"active_skill_ids":[43],"job_ids":[1],"growth_params":GROWTH(300,40)}]
					""".Replace("GROWTH(500,80)", growth(500, 80)).Replace("GROWTH(700,120)", growth(700, 120))
					.Replace("GROWTH(60,0)", growth(60, 0)).Replace("GROWTH(300,40)", growth(300, 40)));
				Write("ArtifactSeries", """[{"id":7,"name":"Set","contents":[30],"artifacts":[100,101]}]""");
				Write("ArtifactLevel", """
					[{"level":1,"lupi_enhance":10,"lupi_sell":5,"lupi_synthesis":1},
					 {"level":2,"lupi_enhance":20,"lupi_sell":6,"lupi_synthesis":2}]
					""");
				Write("ArtifactRarity", """
					[{"rarity":1,"lupi_evolve":100,"lupi_sell":50,"lupi_synthesis":10},
					 {"rarity":2,"lupi_evolve":200,"lupi_sell":60,"lupi_synthesis":20}]
					""");
				Write("MonsterBase", "[{\"id\":500,\"name\":\"Slime\",\"level\":3,\"level_id\":5003,\"job_id\":1,\"race\":2,\"is_metal\":1,\"size\":2,\"scale\":1.5,"
					+ "\"skill_ids\":[10],\"bs\":" + bs(900, 120) + ",\"re\":{\"fr\":-0.5,\"rd\":1}},"
					+ "{\"id\":501,\"name\":\"Wolf\",\"level\":1,\"level_id\":5101,\"job_id\":1,\"skill_ids\":[41],\"bs\":" + bs(900, 120) + "}]");
				Write("Stage", """[{"id":1,"name":"Field","waves":[[5101]]}]""");
				// Both rows share id 4 and differ only by part.
				Write("AvatarColor", """[{"id":4,"parts":"eye","contents":{"color":"#112233"}},{"id":4,"parts":"hair","open_date":"2020-01-01","contents":{"color":"#aa5500"}}]""");
				Write("NpcBase", "[{\"id\":600,\"name\":\"Guard\",\"level\":5,\"bs\":" + bs(800, 150) + "}]");
				// The folder is published only after every file exists, so no cacher reads a
				// half-written set.
				MasterFiles.Folder = folder;
				written = true;
			}
		}
	}
}
