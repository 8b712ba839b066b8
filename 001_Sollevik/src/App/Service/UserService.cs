/*
 * Holds the player's own user, guild, quest id and room id fetched from the server, along with
 * other players' data and orb balances. It also pushes segmentation tags built from the own user
 * to GrowthbeatManager. Fetch methods are coroutines that write their reply into protected or
 * private fields, exposed through read-only properties once the request finishes. RequestOwnUser
 * must have completed before the tag methods do anything, since each one returns silently while
 * OwnUser is null. ResetUser chains a reset request with cache-bypassing reloads of the user,
 * artifacts and skills.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Util;
using BattleServer.Shared.MasterData;
using BattleServer.Shared.UnityWrap;
using JsonFx;
using Message = BattleServer.Shared.Message;

namespace App.Service
{
	public class UserService
	{
		private class ResponseUserList
		{
			public User[] users;
		}

		private class ResponseUserProfileList
		{
			public Model.Friend.Profile[] users;
		}

		protected User[] userList;

		public User[] UserList
		{
			get { return userList; }
		}

		protected Model.Friend.Profile[] userProfileList;

		public Model.Friend.Profile[] UserProfileList
		{
			get { return userProfileList; }
		}

		protected User ownUser;

		public User OwnUser
		{
			get { return ownUser; }
		}

		protected Guild ownGuild;

		public Guild OwnGuild
		{
			get { return ownGuild; }
			set { ownGuild = value; }
		}

		protected Guild otherGuild;

		public Guild OtherGuild
		{
			get { return otherGuild; }
			set { otherGuild = value; }
		}

		public int questId { get; protected set; }

		public string roomId { get; protected set; }

		public IEnumerator RequestOwnUser(bool useCache = true)
		{
			// The slot count from the previously held user is saved before the fetch replaces it,
			// so the later comparison can detect growth; it stays 0 on the first fetch.
			var slot_num = 0;
			if(OwnUser != null)
			{
				slot_num = OwnUser.privacyData.slot_num;
			}

			var url = "/user/get";

			var client = new HttpClient<ResponseUser>(url);
			yield return client.Execute(null, useCache);

			var response = client.GetResult();
			// If the user, its status or the guild is missing, the coroutine logs and stops early,
			// leaving every field from the previous fetch unchanged.
			if(response.user == null)
			{
				DebugWrap.LogError("[Api Error] RequestOwnUser : user is null");
				yield break;
			}
			if(response.user.status == null)
			{
				DebugWrap.LogError("[Api Error] RequestOwnUser : user.status is null");
				yield break;
			}
			if(response.guild == null)
			{
				DebugWrap.LogError("[Api Error] RequestOwnUser : guild.status is null");
				yield break;
			}
			ownUser = response.user;
			questId = response.quest_id;
			roomId = response.room_id;
			ownGuild = response.guild;

			// Flags a newly gained command slot only when there was a previous user and its count
			// rose: 3 before and 4 now sets addCommandSlot. The first fetch, with slot_num 0,
			// never sets it.
			if(slot_num != 0 && slot_num < OwnUser.privacyData.slot_num)
			{
				OwnUser.privacyData.addCommandSlot = true;
			}

			// Refreshes the scenario manager's copy of the user data when one exists.
			if ( Global.ScenarioManager != null )
			{
				Global.ScenarioManager.updateUserData();
			}
		}

		public User OtherUser { get { return otherUser; } }

		public IEnumerator RequestOtherUser(int cid = 0)
		{
			var url = "/user/list";

			// With the default cid of 0, no cids query is added; only the first user of the reply
			// is kept in otherUser.
			if(cid != 0)
			{
				url += "?cids=" + cid;
			}
			var client = new HttpClient<ResponseUserList>(url);
			yield return client.Execute();

			var response = client.GetResult();
			otherUser = response.users[0];
		}

		public IEnumerator RequestUserList(int[] cids)
		{
			// Builds a comma-separated query, so {10, 20} gives /user/list?cids=10,20.
			var url = "/user/list?cids=" + string.Join(",",  System.Array.ConvertAll<int, string>(cids, cid => cid.ToString() ) );

			var client = new HttpClient<ResponseUserList>(url);
			yield return client.Execute();

			var response = client.GetResult();
			userList = response.users;
		}

		public IEnumerator RequestUserProfileList(int[] cids)
		{
			var url = "/user/list?cids=" + string.Join(",",  System.Array.ConvertAll<int, string>(cids, cid => cid.ToString() ) );
			// The same list endpoint with type=profile is decoded into a profile reply class
			// instead of full users.
			url += "&type=profile";

			var client = new HttpClient<ResponseUserProfileList>(url);
			yield return client.Execute();

			var response = client.GetResult();
			userProfileList = response.users;
		}

		public IEnumerator RequestChangeAvatar(string nickname, string comment, Avatar avatar, string guild_comment="", bool enable_invite=true)
		{
			var url = "/user/changeavatar";
			var data = new Dictionary<string, string>();
			data["nickname"] = nickname;
			data["comment"] = comment;
			data["guild_comment"] = guild_comment;
			// Booleans are sent as "1" or "0", and the avatar is sent in its ToString form.
			data["enable_invite"] = enable_invite ? "1" : "0";
			data["avatar"]   = avatar.ToString();

			var client = new VoidHttpClient(url);
			yield return client.Execute(data);
		}

		public IEnumerator ResetUser()
		{
			var url = "/user/reset";

			var data = new Dictionary<string, string>();
			data["data"] = "1";
			
			var client = new VoidHttpClient(url);
			yield return client.Execute(data);

			// The reloads run in order after the reset and pass false, so none is served from
			// cache. New ArtifactService and SkillService instances hold their own results, so
			// this service keeps only the refreshed own user.
			yield return RequestOwnUser(false);

			var artifactService = new ArtifactService();
			yield return artifactService.RequestList(false);

			var skillService = new SkillService();
			yield return skillService.RequestSkillList(false);
		}

		private class ResponseRequestOrbBalance
		{
			public int paid;
			public int free;
		}

		public int PaidOrbs { get; protected set; }

		public int FreeOrbs { get; protected set; }

		public IEnumerator RequestOrbBalance()
		{
			var url = "/user/orbbalance";
			var client = new HttpClient<ResponseRequestOrbBalance>(url);
			yield return client.Execute();

			var response = client.GetResult();
			PaidOrbs = response.paid;
			FreeOrbs = response.free;
		}

		protected class ResponseLearnedJobs
		{
			public List<JobModel> learnedJobs;
		}

		private JobModel job;

		public JobModel JobParam
		{
			get { return job; }
		}

		private List<JobModel> learnedJobs;

		public List<JobModel> LearnedJobs
		{
			get { return learnedJobs; }
		}

		private object gauge_data;

		public object GaugeData { get { return gauge_data;} }

		public Dictionary<int, int> SelectedGrade = new Dictionary<int, int>();

		public enum GuildPosition
		{
			None,
			Member,
			SubLeader,
			Leader,
		}

		protected User otherUser;

		/// <summary>
		/// Sets the tags that change with play; SetFixedPushTags is separate and is not called
		/// here.
		/// </summary>
		public void SetPushTags()
		{
			SetOrbPushTags();
			SetJobPushTags();
			SetGuildPushTags();
		}

		public void SetFixedPushTags()
		{
			if(OwnUser != null)
			{
				GrowthbeatManager.GetInstance().SetTag(PushTag.UID, OwnUser.uid.ToString());
				GrowthbeatManager.GetInstance().SetTag(PushTag.AvatarGender, OwnUser.avatar.gender.ToString());
			}
		}

		public void SetOrbPushTags()
		{
			if(OwnUser != null)
			{
				// LTV is tagged with total_payment alone, while TotalPayment adds pay_orb to it:
				// values of 1200 and 300 give tags of 1200 and 1500.
				GrowthbeatManager.GetInstance().SetTag(PushTag.LTV, OwnUser.privacyData.total_payment.ToString());
				GrowthbeatManager.GetInstance().SetTag(PushTag.TotalPayment, (OwnUser.privacyData.total_payment + OwnUser.privacyData.pay_orb).ToString());
			}
		}

		public void SetJobPushTags()
		{
			if(OwnUser != null)
			{
				GrowthbeatManager.GetInstance().SetTag(PushTag.CurrentJob, OwnUser.job_id.ToString());
				// Sets one JobLevel tag per job the user holds, keyed by job id.
				foreach (JobModel job in OwnUser.status.jobs)
				{
					GrowthbeatManager.GetInstance().SetTagWithSubKey(PushTag.JobLevel, job.id.ToString(), job.level.ToString());
				}
			}
		}

		public void SetGuildPushTags()
		{
			if(OwnUser != null && OwnGuild != null)
			{
				GuildPosition pos = GuildPosition.None;
				// The position is chosen in order: not joined gives None, then leader, then
				// sub-leader, else Member. A user listed as both leader and sub-leader is
				// therefore tagged Leader.
				if (!OwnGuild.IsJoined)
					pos = GuildPosition.None;
				else if (OwnGuild.isLeader(OwnUser.cid))
					pos = GuildPosition.Leader;
				else if (OwnGuild.sub_leader_cids.Contains(OwnUser.cid))
					pos = GuildPosition.SubLeader;
				else
					pos = GuildPosition.Member;

				GrowthbeatManager.GetInstance().SetTag(PushTag.GuildPosition, pos.ToString());
			}
		}
	}
}
