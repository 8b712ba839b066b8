/*
 * Builds the guild event top panel prefab by hand, loads it through SceneManager and checks what
 * the panel and its dialogs show from JSON replies registered on the service, and which request
 * lines they post. The constructor registers the replies and assembles the prefab with its dialogs
 * and area marker template. It then starts LoadPanel as a coroutine, adds the SceneController
 * holding the prefab after one frame, waits for loading to end and keeps the current panel. Wire
 * fills serialized view fields with new children so the controllers find their views; Set, Part
 * and Marker reach private fields and placed markers.
 */
using System;
using System.Reflection;
using App;
using App.Controller;
using App.Controller.Guild;
using App.Model;
using App.Model.Feature;
using App.Service;
using App.Util;
using App.View.Animation;
using App.View.Common;
using App.View.Common.Button;
using App.View.Guild;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// The guild event map as SceneManager loads its panel, built from a host-registered prefab, against
	// the game-server stand-in.
	[Collection("PlayerLoop")]
	public class GuildEventTests : IDisposable
	{
		/// <summary>
		/// Put on the item prefab of the damage and entry status lists; it keeps the last object
		/// passed to UpdateWidget, so a test can read the data a row was given, as the damage test
		/// does by casting it to GuildEventDamageLog.Damage.
		/// </summary>
		public class Row : MonoBehaviour
		{
			public object value;
			void UpdateWidget(object item) { value = item; }
		}

		/// <summary>
		/// 135.5 minutes is 2 h 15 min 30 s ahead, so the countdowns read "2:15:…" and "2h15m" with
		/// half a minute of slack before they would show 2:14; the "s" format writes local time
		/// with no offset.
		/// </summary>
		static readonly string Open = DateTime.Now.AddMinutes(135.5).ToString("s");
		static readonly string Past = DateTime.Now.AddHours(-1).ToString("s");
		/// <summary>
		/// JSON fields spliced into area 1: one first reward, one boss reward and one bonus boss
		/// reward; the popups show boss and bonus rewards in one list, the bonus in slot 1 with its
		/// badge on.
		/// </summary>
		const string Rewards = @"""first_rewards"":[{""type"":""guild_coin"",""quantity"":50}],
			""boss_rewards"":[{""type"":""item"",""id"":3,""quantity"":2}],""boss_bonus_rewards"":[{""type"":""guild_key"",""quantity"":1}]";

		// Starts the game-server stand-in and points the URL table at it.
		readonly ServiceTests service = new ServiceTests();
		readonly SceneManager scenes = new SceneManager();
		readonly GuildEventTopPanelController panel;

		public GuildEventTests()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
			Global.SceneManager = scenes;
			Global.UserService = new UserService();
			Global.FeatureService = new FeatureService();
			GameObjectCacher.Instance.Clear();
			SceneManagerTests.PrefabAt("Prefabs/DialogBackground").AddComponent<UIPanel>();
			Application.dataPath = SdkTests.Assets;

			// Makes cid 11 both the player and the guild's leader; every expected request line
			// carries leader_cid=11.
			service.Reply("/user/get", @"{""user"":{""cid"":11,""status"":{},""privacy_data"":{}},""guild"":{""id"":5,""leader_cid"":11}}");
			Map(3, 3);
			service.Reply("/guildevent/challenge", "{}");
			service.Reply("/guildevent/opengate", "{}");

			// The panel prefab gets its controller, a PanelAnimation that animates a UIPanel on
			// the same object, and the controller's own views filled by Wire.
			var prefab = SceneManagerTests.PrefabAt("GuildEventTopPanel");
			var top = prefab.AddComponent<GuildEventTopPanelController>();
			var animation = prefab.AddComponent<PanelAnimation>();
			animation.animationTarget = prefab.AddComponent<UIPanel>();
			top.controllerAnimation = animation;
			Wire(top);
			// Markers are expected under this Content child, which is also handed to the area
			// template.
			var content = new GameObject("Content");
			content.transform.SetParent(prefab.transform, false);
			// The two dialogs name their link back to the top panel differently, so the field name
			// is passed in.
			var challenge = Dialog<GuildEventChallengeConfirmDialogController>(prefab, "topPanelController", top);
			var key = Dialog<GuildEventKeyConfirmDialogController>(prefab, "guildEventTopPanelController", top);
			// The area marker template, kept inactive on the prefab; its challenge dialog and
			// content are set by hand, as Wire skips ControllerBase fields and would only give
			// content a child of its own.
			var area = Add<GuildEventAreaController>(prefab, "Area");
			area.gameObject.SetActive(false);
			Set(area, "challengeController", challenge);
			Set(area, "content", content);
			// remainTime is moved under a Timer object so the Cave check can find its parent
			// switched off as a whole.
			var timer = new GameObject("Timer");
			timer.AddComponent<RectTransform>();
			timer.transform.SetParent(area.transform, false);
			SceneManagerTests.Field<Text>(area, "remainTime").transform.SetParent(timer.transform, false);
			SceneManagerTests.Field<GameObject>(area, "road").AddComponent<RectTransform>();
			// The badges are off until an area turns them on.
			foreach (var badge in new[] { "bossSpawn", "entry", "clear", "road" })
				SceneManagerTests.Field<GameObject>(area, badge).SetActive(false);
			Set(top, "areaPrefab", area);
			Set(top, "challengeDialog", challenge);
			Set(top, "keyDialog", key);
			Set(top, "rewardDialog", Dialog<GuildEventRewardDialogController>(prefab, "topPanelController", top));
			foreach (var name in new[] { "damageDialog", "entryStatusDialog" })
			{
				// The damage and entry status dialogs get no back link; each list's item prefab
				// gets a Row so filled rows can be read back.
				var dialog = name == "damageDialog" ? (ControllerBase)Dialog<GuildEventDamageDialogController>(prefab, null, null) : Dialog<GuildEventEntryStatusDialogController>(prefab, null, null);
				SceneManagerTests.Field<ScrollView>(dialog, "listview").itemPrefab.AddComponent<Row>();
				Set(top, name, dialog);
			}

			// Loading starts and runs one frame before the SceneController carrying the prefab
			// exists; the wait then lasts until loadingPanel goes false.
			CoroutineWrapper.BeginCoroutine(scenes.LoadPanel(SceneManager.Panel.GuildEventTopPanel));
			PlayerLoop.Step();
			var scene = new GameObject("Scene");
			scene.AddComponent<SceneController>().panelPrefabs = new[] { prefab };
			ServiceTests.Until(() => !scenes.loadingPanel);
			panel = (GuildEventTopPanelController)scenes.GetCurrentPanel();
		}

		public void Dispose()
		{
			service.Dispose();
		}

		// Area 1, open with a boss, and area 2, locked, closed and cleared; area 1 is in play.
		void Map(int challengeNum, int keys)
		{
			// Each call replaces the map reply, so the next map request gets the new entry and key
			// counts; area 1's key_num is compared with its stage's 2 in the key test.
			service.Reply("/guildevent/map", @"{""area_id"":1,""areas"":[
				{""id"":1,""name"":""Forest"",""icon_img"":""forest"",""pos_x"":10,""pos_y"":20,""status"":""open"",""boss"":true,""boss_id"":900,
				""challenge_num"":" + challengeNum + @",""level"":7,""point"":30,""contribution"":40,""is_new"":true,""key_num"":" + keys + @",
				""close_date"":""" + Open + @""",""boss_close_date"":""" + Open + @""",
				""stages"":[{""id"":8,""name"":""Gate"",""key_num"":2,""key_resource_id"":""key_red"",""resource_id"":""door_red""}]," + Rewards + @"},
				{""id"":2,""name"":""Cave"",""icon_img"":""cave"",""pos_x"":-5,""pos_y"":0,""status"":""locked"",""is_clear"":true,""close_date"":""" + Past + @"""}],
				""roads"":[{""x"":1,""y"":2,""distance"":40,""angle"":30},{""x"":3,""y"":4,""distance"":60,""angle"":0}]}");
		}

		/// <summary>
		/// A wired dialog child left inactive; panelField, when given, is set to top so the dialog
		/// can reach the panel.
		/// </summary>
		T Dialog<T>(GameObject parent, string panelField, object top) where T : ControllerBase
		{
			var dialog = Add<T>(parent, typeof(T).Name);
			dialog.gameObject.SetActive(false);
			if (panelField != null)
				Set(dialog, panelField, top);
			return dialog;
		}

		// A child carrying T, its Inspector's views and objects filled with children of their own (three to an array).
		static T Add<T>(GameObject parent, string name) where T : Component
		{
			return (T)Add(parent, name, typeof(T));
		}

		static Component Add(GameObject parent, string name, Type type)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			// A Transform type reuses the object's own Transform, as a GameObject can't have a
			// second one; this is how bare GameObject fields are made.
			var component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
			Wire(component);
			return component;
		}

		static void Wire(Component component)
		{
			// DeclaredOnly reads only fields declared on the component's own class. Skipped:
			// non-public fields without SerializeField, ControllerBase fields, which the
			// constructor links by hand, and types that are neither GameObject nor Component.
			foreach (var f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || typeof(ControllerBase).IsAssignableFrom(type)
					|| (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)))
					continue;
				// Each part is a child named after the field and its index, e.g. "road0", and is
				// wired in turn, so nested views get filled too.
				Func<int, object> part = i => type == typeof(GameObject) ? Add(component.gameObject, f.Name + i, typeof(Transform)).gameObject : (object)Add(component.gameObject, f.Name + i, type);
				if (!f.FieldType.IsArray)
				{
					f.SetValue(component, part(0));
					continue;
				}
				// Arrays get three elements; with one first reward and two boss rewards, the popup
				// test expects first[1] and boss[2] hidden.
				var array = Array.CreateInstance(type, 3);
				for (int i = 0; i < 3; i++)
					array.SetValue(part(i), i);
				f.SetValue(component, array);
			}
		}

		static void Set(object target, string field, object value)
		{
			// GetField returns null for a name the type doesn't have, so a misspelled field throws
			// NullReferenceException here.
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		T Part<T>(string controller, string field) where T : class
		{
			return SceneManagerTests.Field<T>(SceneManagerTests.Field<object>(panel, controller), field);
		}

		GuildEventAreaController Marker(int id)
		{
			// The placed marker for an area id, or null if none; markers whose area_info is unset
			// are passed over.
			return Array.Find(panel.GetComponentsInChildren<GuildEventAreaController>(), a => a.area_info != null && a.area_info.id == id);
		}

		bool Posted(string line)
		{
			// The request list itself is the lock, so this read doesn't overlap writes made under
			// the same lock.
			lock (service.server.Requests)
				return service.server.Requests.Contains(line);
		}

		[Fact]
		public void MapPlacesAMarkerPerAreaWithItsNameIconEntriesClearBadgeAndCountdown()
		{
			var forest = Marker(1);
			var cave = Marker(2);
			Assert.True(Posted("POST /guildevent/map leader_cid=11"));
			Assert.Equal("Content", forest.transform.parent.name);
			Assert.Equal(new Vector3(10, 20, 0), forest.transform.localPosition);
			Assert.Equal("Forest", SceneManagerTests.Field<Text>(forest, "areaName").text);
			Assert.Equal("forest", SceneManagerTests.Field<Image_NGUI>(forest, "areaIcon").spriteName);
			Assert.Equal(Color.white, SceneManagerTests.Field<Image_NGUI>(forest, "areaIcon").color);
			Assert.True(SceneManagerTests.Field<GameObject>(forest, "entry").activeSelf);
			Assert.Equal("3 entries", SceneManagerTests.Field<Text>(forest, "challengeNum").text);
			Assert.StartsWith("2:15:", SceneManagerTests.Field<Text>(forest, "remainTime").text);
			Assert.False(SceneManagerTests.Field<GameObject>(forest, "clear").activeSelf);
			Assert.Equal(128, SceneManagerTests.Field<RawImage>(forest, "raidBossImg").texture.width);

			Assert.NotEqual(Color.white, SceneManagerTests.Field<Image_NGUI>(cave, "areaIcon").color);
			Assert.False(SceneManagerTests.Field<GameObject>(cave, "entry").activeSelf);
			Assert.True(SceneManagerTests.Field<GameObject>(cave, "clear").activeSelf);
			Assert.False(SceneManagerTests.Field<Text>(cave, "remainTime").transform.parent.gameObject.activeSelf);

			var roads = Array.FindAll(panel.GetComponentsInChildren<RectTransform>(), r => r.name.StartsWith("road"));
			Assert.Equal(2, roads.Length);
			// Road 0 is sized from its distance, 40 wide and 12 high, and placed at its x and y.
			Assert.Equal(new Vector2(40, 12), roads[0].sizeDelta);
			Assert.Equal(new Vector3(1, 2, 0), roads[0].transform.localPosition);
		}

		[Fact]
		public void AreaPopupShowsRewardsAndTimesAndItsChallengeEntersTheArea()
		{
			Marker(1).OnClickGuildEventAreaPopup();
			var popup = SceneManagerTests.Field<GuildEventChallengeConfirmDialogController>(panel, "challengeDialog");
			var first = Part<GuildEventRewardListItem[]>("challengeDialog", "first_rewards");
			var boss = Part<GuildEventRewardListItem[]>("challengeDialog", "boss_rewards");
			Assert.True(popup.gameObject.activeSelf);
			Assert.Equal("Forest", Part<Text>("challengeDialog", "stageName").text);
			Assert.Equal("Lv7", Part<Text>("challengeDialog", "level").text);
			Assert.Equal("30/40", Part<Text>("challengeDialog", "contribution").text);
			Assert.Equal("2h15m", Part<Text>("challengeDialog", "remainTimeText").text);
			Assert.Equal("guild_coin", SceneManagerTests.Field<Image_NGUI>(first[0], "icon").spriteName);
			Assert.False(first[1].gameObject.activeSelf);
			Assert.Equal("item_3", SceneManagerTests.Field<Image_NGUI>(boss[0], "icon").spriteName);
			Assert.Equal("guild_key", SceneManagerTests.Field<Image_NGUI>(boss[1], "icon").spriteName);
			Assert.True(SceneManagerTests.Field<GameObject>(boss[1], "bonusIcon").activeSelf);
			Assert.False(boss[2].gameObject.activeSelf);
			Assert.True(Part<ButtonBase>("challengeDialog", "button").buttonEnabled);

			// The map reply now gives 4 entries before the challenge is sent, so the marker
			// showing "4 entries" means the panel fetched the map again after the challenge reply.
			Map(4, 3);
			popup.OnClickGuildEventArea();
			ServiceTests.Until(() => SceneManagerTests.Field<Text>(Marker(1), "challengeNum").text == "4 entries");
			Assert.True(Posted("POST /guildevent/challenge leader_cid=11&area_id=1"));
			Assert.False(popup.gameObject.activeSelf);
		}

		[Fact]
		public void KeyGateOpensOnlyWithTheKeysAndForTheLeaders()
		{
			var key = SceneManagerTests.Field<GuildEventKeyConfirmDialogController>(panel, "keyDialog");
			var forest = Marker(1).area_info;
			var button = Part<ButtonBase>("keyDialog", "confirmButton");
			// With 2 keys against the stage's 2 and cid 11 as leader, the open button is enabled.
			key.OnClickGuildEventStagePopup(forest, forest.stages[0]);
			Assert.True(button.buttonEnabled);
			Assert.Equal("x2", Part<Text>("keyDialog", "keyNum").text);
			Assert.Equal("2 keys", Part<Text>("keyDialog", "openButtonKeyLabel").text);
			Assert.Equal("door_red", Part<Image_NGUI>("keyDialog", "iconDoor").spriteName);

			key.OnClickGuildEventOpenGate();
			ServiceTests.Until(() => !key.gameObject.activeSelf);
			Assert.True(Posted("POST /guildevent/opengate leader_cid=11&area_id=1&stage_id=8"));

			// The button needs both enough keys and a leader or sub-leader: 1 key disables it, a
			// sub-leader with 2 keys enables it, and a player who is neither disables it.
			forest.keyNum = 1;
			key.OnClickGuildEventStagePopup(forest, forest.stages[0]);
			Assert.False(button.buttonEnabled);
			forest.keyNum = 2;
			Global.UserService.OwnGuild.sub_leader_cids.Add(11);
			Global.UserService.OwnGuild.leader_cid = 12;
			key.OnClickGuildEventStagePopup(forest, forest.stages[0]);
			Assert.True(button.buttonEnabled);
			Global.UserService.OwnGuild.sub_leader_cids.Clear();
			key.OnClickGuildEventStagePopup(forest, forest.stages[0]);
			Assert.False(button.buttonEnabled);
		}

		[Fact]
		public void AStageGateOnItsAreaOpensTheKeyDialogForThem()
		{
			// The first UIButton under the Forest marker is its stage gate; OnClick on it opens
			// the key dialog for Gate.
			Marker(1).GetComponentInChildren<UIButton>().SendMessage("OnClick");
			Assert.True(SceneManagerTests.Field<GuildEventKeyConfirmDialogController>(panel, "keyDialog").gameObject.activeSelf);
			Assert.Equal("Forest", Part<Text>("keyDialog", "areaName").text);
			Assert.Equal("Gate", Part<Text>("keyDialog", "stageName").text);
		}

		[Fact]
		public void SideMenuDialogsAreFilledFromTheServerForTheAreaInPlay()
		{
			service.Reply("/guildevent/damagelog", @"{""damages"":[{""cid"":11,""name"":""Ann"",""damage"":500},{""cid"":13,""name"":""Bo"",""damage"":20}]}");
			service.Reply("/guildevent/entrystatus", @"{""users"":[{},{},{}]}");
			panel.OnClickSideMenu();
			panel.OnClickRewardButton();
			Assert.False(SceneManagerTests.Field<GameObject>(panel, "sideMenu").activeSelf);
			Assert.Equal("Forest", Part<Text>("rewardDialog", "stageName").text);
			Assert.True(SceneManagerTests.Field<GameObject>(Part<GuildEventRewardListItem[]>("rewardDialog", "boss_rewards")[1], "bonusIcon").activeSelf);

			panel.OnClickDamageLogButton();
			var damages = Part<ScrollView>("damageDialog", "listview").grid;
			// The list fills once the damage log reply arrives, one row per entry in the order
			// sent, so row 0 holds the 500 damage.
			ServiceTests.Until(() => damages.childCount == 2);
			Assert.Equal(500, ((GuildEventDamageLog.Damage)damages.GetChild(0).GetComponent<Row>().value).damage);
			Assert.True(Posted("POST /guildevent/damagelog leader_cid=11&area_id=1"));

			panel.OnClickEntryStatusButton();
			var entries = Part<ScrollView>("entryStatusDialog", "listview").grid;
			ServiceTests.Until(() => entries.childCount == 3);
			Assert.True(Posted("POST /guildevent/entrystatus leader_cid=11&area_id=1"));
		}

		[Fact]
		public void ReusedBossRewardSlotsDropTheirBonusBadge()
		{
			var forest = Marker(1).area_info;
			// Two boss rewards with no bonus list: shown after Forest, whose slot 1 held the
			// bonus, that slot must lose its badge in both the popup and the reward dialog.
			var plain = new GuildEventArea { name = "Plain", bossRewards = new[] { new BonusContent(), new BonusContent() } };
			var popup = SceneManagerTests.Field<GuildEventChallengeConfirmDialogController>(panel, "challengeDialog");
			popup.OnClickGuildEventAreaPopup(forest, true);
			popup.OnClickGuildEventAreaPopup(plain, true);
			Assert.False(SceneManagerTests.Field<GameObject>(Part<GuildEventRewardListItem[]>("challengeDialog", "boss_rewards")[1], "bonusIcon").activeSelf);

			panel.OnClickRewardButton();
			// The reward dialog shows the area set on FeatureService, so switching it to Plain and
			// opening again reuses the slots Forest filled.
			Global.FeatureService.guildEventArea = plain;
			panel.OnClickRewardButton();
			Assert.False(SceneManagerTests.Field<GameObject>(Part<GuildEventRewardListItem[]>("rewardDialog", "boss_rewards")[1], "bonusIcon").activeSelf);
		}
	}
}
