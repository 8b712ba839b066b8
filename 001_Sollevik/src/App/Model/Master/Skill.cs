using System;
using System.Collections.Generic;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	[Serializable]
	public class Skill : ModelBase
	{
		public enum Type
		{
			active = 0,
			passive,
		}

		public enum SkillUseType
		{
			job = 0,
			artifact,
		}

		public enum Category
		{
			damage = 0,
			heal,
			buff,
			debuff,
		}

		public enum SkillDamageType
		{
			phy = 0,
			mag,
		}

		public int id;
		public string name;
		public string description;
		public string icon;
		public int mp;
		public Type type;
		public SkillUseType use_type;
		public Category category;
		public SkillDamageType damage_type;
		public SkillModule[] module = new SkillModule[0];
		public PassiveContent passive_content;

		/// <summary>
		/// The jobs a passive works for; none listed means every job.
		/// </summary>
		public int[] job_ids;

		/// <summary>
		/// A passive works only while an artifact of one of these types is worn; none listed means always.
		/// </summary>
		public Artifact.Type[] artifact_types;

		/// <summary>
		/// A passive that changes other skills (passive_content.changeSkills).
		/// </summary>
		public bool IsChangeSkill
		{
			get { return passive_content != null && passive_content.changeSkills != null && passive_content.changeSkills.Length > 0; }
		}

		/// <summary>
		/// The icon atlas of the name, by default of the skill's icon, from Resources/Skill/Icon.
		/// </summary>
		public UIAtlas GetAtlas(string name = null)
		{
			return Array.Find(UnityEngine.Resources.LoadAll<UIAtlas>("Skill/Icon"), a => a.name == (name ?? icon));
		}

		public string GetResourceFileName()
		{
			return icon;
		}

		public bool CanPassiveSkill(Dictionary<string, App.Model.Artifact.Artifact> artifacts, int jobId)
		{
			if (job_ids != null && job_ids.Length > 0 && Array.IndexOf(job_ids, jobId) < 0)
			{
				return false;
			}
			if (artifact_types == null || artifact_types.Length == 0)
			{
				return true;
			}
			if (artifacts == null)
			{
				return false;
			}
			foreach (App.Model.Artifact.Artifact artifact in artifacts.Values)
			{
				Artifact master = artifact == null ? null : artifact.Master;
				if (master != null && Array.IndexOf(artifact_types, master.type) >= 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
