/*
 * Requests the skill list and the skill learn, reset and debug endpoints as coroutines, storing
 * decoded replies in public fields for the caller to read once the coroutine finishes. The list
 * call fills activeSkills and passiveSkills. The learn and both debug calls overwrite the shared
 * Response field, so only the latest of them is kept.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.Master;
using App.Util;
using BattleServer.Shared.MasterData;
using JsonFx;

namespace App.Service
{
	public class SkillService : ServiceBase
	{
		public Model.Master.Skill[] activeSkills;
		public Model.Master.Skill[] passiveSkills;

		/// <summary>
		/// JsonName maps the server's snake_case keys onto these fields.
		/// </summary>
		class SkillListResponse
		{
			[JsonName(Name="active_skills")]
			public Model.Master.Skill[] activeSkills;

			[JsonName(Name="passive_skills")]
			public Model.Master.Skill[] passiveSkills;
		}

		public IEnumerator RequestSkillList(bool useCache = true)
		{
			var url = "/skill/list";
			var client = new HttpClient<SkillListResponse>(url);

			// No post data is sent; useCache is passed through so callers such as ResetUser can
			// force a fresh list with false.
			yield return client.Execute(null, useCache);

			var response = client.GetResult();
			activeSkills = response.activeSkills;
			passiveSkills = response.passiveSkills;
		}

		public AllSkillMaster Response;

		public IEnumerator RequestLearn(Dictionary<string, string> postData)
		{
			var url = "/skill/learn";
			var client = new HttpClient<AllSkillMaster>(url);
			yield return client.Execute(postData);
			Response = client.GetResult();
		}

		public IEnumerator RequestResetSkill(int id, int jobId)
		{
			var url = "/skill/reset";

			var postData = new Dictionary<string, string>();
			// The reset sends the item id under item_id together with the job id, and reads
			// nothing back.
			postData.Add("item_id", id.ToString());
			postData.Add("job_id", jobId.ToString());

			var client = new VoidHttpClient(url);
			yield return client.Execute(postData);
		}

		public IEnumerator RequestResetAllSkill()
		{
			var url = "/debug/skillreset";
			var client = new HttpClient<AllSkillMaster>(url);

			yield return client.Execute();

			Response = client.GetResult();
		}

		public IEnumerator RequestLearnAllSkill(string type)
		{
			var url = "/debug/learnall";

			var data = new Dictionary<string, string>();
			data["type"] = type;

			var client = new HttpClient<AllSkillMaster>(url);

			yield return client.Execute(data);

			Response = client.GetResult();
		}
	}
}
