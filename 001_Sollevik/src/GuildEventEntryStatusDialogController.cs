/*
 * Shows the dialog, then requests the entry status for the request's leaderCid and the current
 * FeatureService area. It waits for that request to finish and then fills the scroll list with the
 * returned profiles.
 */
using System.Collections;
using App.Controller;
using static App.Global;
using App.Model.Feature;
using App.Model.Friend;
using App.Util;
using App.View.Common;
using UnityEngine;

public class GuildEventEntryStatusDialogController : ControllerBase
{
	[SerializeField]
	private ScrollView listview;

	public IEnumerator OnClickDialog(ControllerRequest request)
	{
		base.gameObject.SetActive(true);
		int leaderCid = request.Get<int>("leaderCid");
		GuildEventArea area = FeatureService.guildEventArea;
		yield return CoroutineWrapper.BeginCoroutine(FeatureService.RequestGuildEventEntryStatus(leaderCid, area.id), this);
		Profile[] entry = FeatureService.guildEventEntryStatus;
		listview.UpdateView(entry);
	}
}
