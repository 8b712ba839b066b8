using System.Collections;
using System.Collections.Generic;
using App.Model.Feature;
using App.Service;
using App.Util;
using UnityEngine;

namespace App.Controller.Guild
{
	/// <summary>
	/// The guild event map of the own guild: a marker per area with a gate per stage and the roads
	/// between them, the challenges and gate openings, and the side menu's reward, damage-log and
	/// entry-status dialogs for the area in play.
	/// </summary>
	public class GuildEventTopPanelController : PanelController
	{
		class ResponseMap
		{
			public GuildEventArea[] areas;
			public GuildEventRoadPoint[] roads;
			/// <summary>
			/// The area in play.
			/// </summary>
			public int area_id;
		}

		[SerializeField]
		private GuildEventAreaController areaPrefab;

		[SerializeField]
		private UIButton gatePrefab;

		[SerializeField]
		private GameObject sideMenu;

		[SerializeField]
		private GuildEventChallengeConfirmDialogController challengeDialog;

		[SerializeField]
		private GuildEventKeyConfirmDialogController keyDialog;

		[SerializeField]
		private GuildEventRewardDialogController rewardDialog;

		[SerializeField]
		private GuildEventDamageDialogController damageDialog;

		[SerializeField]
		private GuildEventEntryStatusDialogController entryStatusDialog;

		private readonly Dictionary<int, GuildEventAreaController> markers = new Dictionary<int, GuildEventAreaController>();

		// The gates and roads of the last map, laid anew with each.
		private readonly List<GameObject> laid = new List<GameObject>();

		/// <summary>
		/// Asks for the own user and guild anew, since who may spend the keys can change, then for the map.
		/// </summary>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return CoroutineWrapper.BeginCoroutine(Global.UserService.RequestOwnUser(false));
			yield return CoroutineWrapper.BeginCoroutine(RequestMap(), this);
		}

		/// <summary>
		/// Only the guild's leader and sub-leaders may spend its keys.
		/// </summary>
		public bool IsReadOnly()
		{
			var guild = Global.UserService.OwnGuild;
			var cid = Global.UserService.OwnUser.cid;
			return !guild.isLeader(cid) && !guild.sub_leader_cids.Contains(cid);
		}

		public void OnClickSideMenu()
		{
			sideMenu.SetActive(!sideMenu.activeSelf);
		}

		public void CloseSideMenu()
		{
			sideMenu.SetActive(false);
		}

		public void OnClickRewardButton()
		{
			CloseSideMenu();
			CoroutineWrapper.BeginCoroutine(rewardDialog.OnClickDialog(LeaderRequest()), this);
		}

		public void OnClickDamageLogButton()
		{
			CloseSideMenu();
			CoroutineWrapper.BeginCoroutine(damageDialog.OnClickDialog(LeaderRequest()), this);
		}

		public void OnClickEntryStatusButton()
		{
			CloseSideMenu();
			CoroutineWrapper.BeginCoroutine(entryStatusDialog.OnClickDialog(LeaderRequest()), this);
		}

		/// <summary>
		/// Enters the guild in the area, then shows the map as it is afterwards.
		/// </summary>
		public IEnumerator OnClickGuildEventArea(GuildEventArea area)
		{
			var data = GuildData();
			data.Add("area_id", area.id.ToString());
			var client = new VoidHttpClient("/guildevent/challenge");
			yield return client.Execute(data);

			challengeDialog.OnClickClose();
			yield return CoroutineWrapper.BeginCoroutine(RequestMap(), this);
		}

		/// <summary>
		/// Opens the stage's gate with the guild's keys, then shows the map as it is afterwards.
		/// </summary>
		public IEnumerator RequestGuildEventOpenDate(GuildEventArea area, GuildEventStage stage)
		{
			var data = GuildData();
			data.Add("area_id", area.id.ToString());
			data.Add("stage_id", stage.id.ToString());
			var client = new VoidHttpClient("/guildevent/opengate");
			yield return client.Execute(data);

			keyDialog.OnClickClose();
			yield return CoroutineWrapper.BeginCoroutine(RequestMap(), this);
		}

		/// <summary>
		/// Places a marker per area, reusing the marker an area already has, and lays the areas' gates
		/// and the roads anew.
		/// </summary>
		private IEnumerator RequestMap()
		{
			var client = new HttpClient<ResponseMap>("/guildevent/map");
			yield return client.Execute(GuildData());

			var response = client.GetResult();
			var areas = response.areas ?? new GuildEventArea[0];
			foreach (var laidObject in laid)
			{
				Destroy(laidObject);
			}
			laid.Clear();
			foreach (var area in areas)
			{
				GuildEventAreaController marker;
				if (!markers.TryGetValue(area.id, out marker))
				{
					marker = Instantiate(areaPrefab);
					marker.gameObject.SetActive(true);
					markers.Add(area.id, marker);
				}
				// Its countdown starts anew.
				marker.StopAllCoroutines();
				marker.AddArea(area);
				// A gate per stage on its area's marker, whose press opens the key dialog for them.
				foreach (var stage in area.stages ?? new GuildEventStage[0])
				{
					var gate = Instantiate(gatePrefab);
					gate.transform.SetParent(marker.transform, false);
					gate.gameObject.SetActive(true);
					EventDelegate.Set(gate.onClick, () => keyDialog.OnClickGuildEventStagePopup(area, stage));
					laid.Add(gate.gameObject);
				}
			}
			foreach (var point in response.roads ?? new GuildEventRoadPoint[0])
			{
				laid.Add(areaPrefab.CreateRoad(point));
			}
			Global.FeatureService.guildEventArea = System.Array.Find(areas, a => a.id == response.area_id);
		}

		private Dictionary<string, string> GuildData()
		{
			var data = new Dictionary<string, string>();
			data.Add("leader_cid", Global.UserService.OwnGuild.leader_cid.ToString());
			return data;
		}

		private ControllerRequest LeaderRequest()
		{
			return ControllerRequest.Create(new object[] { "leaderCid", Global.UserService.OwnGuild.leader_cid });
		}
	}
}
