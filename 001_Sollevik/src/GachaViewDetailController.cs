/*
 * Fills an item detail panel for a weapon, anima or armor gacha entry: the title, stat rows,
 * passive text, max level, and job icons through JobManager.SetJobs. Weapon and anima read their
 * stats from the Artifact master's growth parameters. Weapon shows min ▶ max, and anima shows only
 * max. Armor instead uses the status array carried in its content. Every row is blanked first so
 * an earlier item leaves nothing behind, and rows are then filled by index from zero, so more
 * stats than rows would index past paramContent.
 */
using System.Collections.Generic;
using static App.Global;
using App.Model.Feature;
using App.Model.Master;
using App.Util;
using BattleServer.Shared.Logic;
using UnityEngine;
using UnityEngine.UI;

public class GachaViewDetailController : MonoBehaviour
{
	[SerializeField]
	private Text title;

	[SerializeField]
	private ParamContent[] paramContent;

	[SerializeField]
	private Text passiveSkill;

	[SerializeField]
	private Text passiveSkillDetil;

	[SerializeField]
	private GameObject jobParent;

	[SerializeField]
	private Text jobBase;

	[SerializeField]
	private Text maxLevel;

	/// <summary>
	/// Passed to JobManager.SetJobs on every call and kept on this component between items.
	/// </summary>
	private List<Text> jobs = new List<Text>();

	public void InitializeWeapon(WeaponGachaContent content)
	{
		Artifact artifact = MasterCacher<ArtifactCacher, Artifact>.Instance().FindFromID(content.artifact_id);
		title.text = artifact.description;
		ClearAllParams();
		int num = 0;
		ParamContent[] array = paramContent;
		foreach (ParamContent paramContent in array)
		{
			paramContent.title.text = string.Empty;
			paramContent.value.text = string.Empty;
		}
		foreach (KeyValuePair<string, GrowthParam> item in artifact.growthParams.basicStatus.GetGrowthParamDictionary())
		{
			this.paramContent[num].title.text = Localization.Get(item.Key);
			// Rich text shows min and max in three colors around an arrow, for example "10 ▶ 50".
			this.paramContent[num].value.text = $"<color=#ffffffff>{item.Value.min}</color> <color=#cdd4afff>▶</color> <color=#FFFEB4FF>{item.Value.max}</color>";
			num++;
		}
		passiveSkill.text = content.passive;
		maxLevel.text = string.Format(Localization.Get("GachaMaxLevelMessage"), artifact.level_max);
		JobManager.SetJobs(jobs, jobParent, jobBase, artifact.jobIds);
	}

	public void InitializeAnima(AnimaGachaContent content)
	{
		Artifact artifact = MasterCacher<ArtifactCacher, Artifact>.Instance().FindFromID(content.artifact_id);
		title.text = artifact.description;
		ClearAllParams();
		int num = 0;
		ParamContent[] array = paramContent;
		foreach (ParamContent paramContent in array)
		{
			paramContent.title.text = string.Empty;
			paramContent.value.text = string.Empty;
		}
		foreach (KeyValuePair<string, GrowthParam> item in artifact.growthParams.basicStatus.GetGrowthParamDictionary())
		{
			this.paramContent[num].title.text = Localization.Get(item.Key);
			this.paramContent[num].value.text = item.Value.max.ToString();
			num++;
		}
		passiveSkill.text = content.passive;
		// Anima shows no level cap, so the label is emptied.
		maxLevel.text = string.Empty;
		JobManager.SetJobs(jobs, jobParent, jobBase, artifact.jobIds);
	}

	public void InitializeArmor(ArmorGachaContent content)
	{
		title.text = content.text;
		ClearAllParams();
		// Each status entry supplies a localization key in l and a number in v.
		for (int i = 0; i < content.status.Length; i++)
		{
			paramContent[i].title.text = Localization.Get(content.status[i].l);
			paramContent[i].value.text = content.status[i].v.ToString();
		}
		passiveSkill.text = content.passive;
		// Only armor sets the passive detail text; the weapon and anima paths leave it unchanged.
		passiveSkillDetil.text = content.passive_detail;
		maxLevel.text = string.Format(Localization.Get("GachaMaxLevelMessage"), content.level_max);
		JobManager.SetJobs(jobs, jobParent, jobBase, content.job_ids);
	}

	private void ClearAllParams()
	{
		ParamContent[] array = paramContent;
		foreach (ParamContent paramContent in array)
		{
			paramContent.title.text = string.Empty;
			paramContent.value.text = string.Empty;
		}
	}

	/// <summary>
	/// Serialized in the inspector; holds the label and value Text of one stat row.
	/// </summary>
	[System.Serializable]
	private struct ParamContent
	{
		public Text title;

		public Text value;
	}
}
