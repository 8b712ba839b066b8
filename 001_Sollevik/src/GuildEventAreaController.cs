/*
 * Controls one area node on the guild event map. AddArea places and labels the node once, then on
 * every call reapplies its state: a grey tint when locked, the boss preview, the challenge count
 * and the clear mark. It then calls SetData. SetData checks the area's close time against server
 * time, or, once that time has passed, the boss close time, and starts Loop. Loop rewrites the
 * remaining-time label through UnityUtil.RunningTime and reschedules itself until the deadline
 * passes. CreateRoad clones the road template into the same content parent.
 */
using System.Collections;
using System.Collections.Generic;
using App.Controller;
using static App.Global;
using App.Model.Feature;
using App.Service;
using App.Util;
using App.View.Common;
using App.View.Common.Button;
using App.View.Guild;
using UnityEngine;
using UnityEngine.UI;

public class GuildEventAreaController : ControllerBase
{
	public GuildEventArea area_info;

	[SerializeField]
	private GuildEventChallengeConfirmDialogController challengeController;

	[SerializeField]
	private Image_NGUI areaIcon;

	[SerializeField]
	private GameObject content;

	[SerializeField]
	private GameObject bossSpawn;

	[SerializeField]
	private GameObject entry;

	[SerializeField]
	private GameObject clear;

	[SerializeField]
	private Text areaName;

	[SerializeField]
	private Text remainTime;

	[SerializeField]
	private Text challengeNum;

	[SerializeField]
	private Button button;

	[SerializeField]
	private GameObject road;

	[SerializeField]
	private GuildEventRaidBossView raidBossView;

	[SerializeField]
	private RawImage raidBossImg;

	private System.TimeSpan endLimit;

	/// <summary>
	/// Guards the one-time layout, so repeated AddArea calls refresh state without moving or
	/// reparenting the node.
	/// </summary>
	private bool isLoaded;

	public void AddArea(GuildEventArea area)
	{
		if (!isLoaded)
		{
			base.transform.localPosition = new Vector3(area.pos_x, area.pos_y, 0f);
			// With worldPositionStays false, the localPosition set just above is kept as local to
			// content.
			base.transform.SetParent(content.transform, false);
			areaName.text = area.name;
			areaIcon.meshType = SpriteMeshType.FullRect;
			areaIcon.UpdateSprite(area.iconImg);
			areaIcon.MakePixelPerfect();
			isLoaded = true;
		}
		if (area.status == GuildEventArea.AreaStatus.locked)
		{
			// A muted blue-grey tint marks locked areas; every other status gets plain white.
			areaIcon.color = new Color(0.553f, 0.553f, 0.62f, 1f);
		}
		else
		{
			areaIcon.color = new Color(1f, 1f, 1f, 1f);
		}
		// These branches only switch objects on. SetData afterwards recomputes the clear mark from
		// the deadlines.
		if (area.boss)
		{
			bossSpawn.SetActive(true);
			raidBossView.gameObject.SetActive(true);
			// The boss view renders into a 128×128 texture that the RawImage displays.
			RenderTexture texture = raidBossView.Initialize(area.bossId, 128, 128);
			raidBossImg.texture = texture;
		}
		if (area.challengeNum > 0)
		{
			entry.SetActive(true);
			challengeNum.text = string.Format(Localization.Get("GuildEventChallengeNumLabel"), area.challengeNum);
		}
		if (area.isClear)
		{
			clear.SetActive(true);
		}
		area_info = area;
		SetData();
	}

	public GameObject CreateRoad(GuildEventRoadPoint roadPoint)
	{
		GameObject gameObject = Object.Instantiate(road);
		gameObject.transform.localPosition = new Vector3(roadPoint.x, roadPoint.y, 0f);
		gameObject.transform.localScale = road.transform.localScale;
		gameObject.transform.SetParent(content.transform, false);
		// The road segment is distance units long and 12 thick, then rotated by angle degrees
		// about Z.
		gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(roadPoint.distance, 12f);
		gameObject.transform.Rotate(new Vector3(0f, 0f, roadPoint.angle));
		gameObject.SetActive(true);
		return gameObject;
	}

	public void OnClickGuildEventAreaPopup()
	{
		challengeController.OnClickGuildEventAreaPopup(area_info, true);
	}

	private void SetData()
	{
		// The area deadline takes priority. The boss deadline is checked only after the area has
		// closed.
		endLimit = area_info.closeDate - HttpClient.ServerTimeNow;
		double totalSeconds = endLimit.TotalSeconds;
		remainTime.gameObject.transform.parent.gameObject.SetActive(totalSeconds > 0.0);
		remainTime.gameObject.SetActive(totalSeconds > 0.0);
		// The clear mark shows only when the deadline has passed and the area is cleared.
		clear.SetActive(totalSeconds <= 0.0 && area_info.isClear);
		if (totalSeconds > 0.0)
		{
			CoroutineWrapper.BeginCoroutine(Loop("area", area_info.closeDate), this);
			return;
		}
		if (area_info.boss)
		{
			endLimit = area_info.bossCloseDate - HttpClient.ServerTimeNow;
			totalSeconds = endLimit.TotalSeconds;
			GameObject gameObject = remainTime.gameObject.transform.parent.gameObject;
			gameObject.SetActive(true);
			remainTime.gameObject.SetActive(true);
			clear.SetActive(totalSeconds <= 0.0 && area_info.isClear);
			if (totalSeconds > 0.0)
			{
				CoroutineWrapper.BeginCoroutine(Loop("boss", area_info.bossCloseDate), this);
				return;
			}
			// When both deadlines have passed, the label moves to the boss position and shows the
			// unlimited-time text.
			gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(77f, -48.2f);
			remainTime.text = Localization.Get("GuildEventRemainTimeUnlimited");
		}
	}

	/// <summary>
	/// type is "area" or "boss". When the deadline is reached, Loop hides the label, and for a boss
	/// also the spawn marker. Otherwise it waits the seconds returned by RunningTime, which also
	/// writes the label, and then starts a fresh Loop.
	/// </summary>
	private IEnumerator Loop(string type, System.DateTime closeDate)
	{
		endLimit = closeDate - HttpClient.ServerTimeNow;
		if (endLimit.TotalSeconds <= 0.0)
		{
			if (type == "boss")
			{
				bossSpawn.SetActive(false);
			}
			remainTime.transform.parent.gameObject.SetActive(false);
			clear.SetActive(endLimit.TotalSeconds <= 0.0 && area_info.isClear);
			yield break;
		}
		string localize_txt = "GuildEventAreaRemaiTime";
		if (type == "boss")
		{
			remainTime.transform.parent.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(77f, -48.2f);
			localize_txt = "GuildEventBossRemaiTime";
		}
		yield return new WaitForSeconds(UnityUtil.RunningTime(remainTime, closeDate, localize_txt));
		CoroutineWrapper.BeginCoroutine(Loop(type, closeDate), this);
	}
}
