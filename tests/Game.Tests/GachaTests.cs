/*
 * Runs the gacha top panel the way SceneManager and the player loop do. The constructor starts a
 * server that answers each request path with a JSON file from a temp folder, then registers dialog
 * prefabs and fetches the player's user. Open builds the GachaTopPanel prefab, and Wire fills
 * every still-unset serialized field by reflection with generated child objects. Open then loads
 * the panel and waits through Until, which steps the loop until a condition holds. The tests click
 * through banners, draw buttons, dialogs and the 3D preview, then check labels, sprite names, the
 * requests the server logged, and whether the GraphicRaycaster lets input through.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using App.Controller;
using App.Controller.Gacha;
using App.Controller.Mypage;
using App.Model.Feature;
using App.Model.Shop;
using App.Util;
using App.Util.UI;
using App.View.Animation;
using App.View.Gacha;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SceneManager = App.Util.SceneManager;

namespace Game.Tests
{
	// The gacha screens as SceneManager and the player loop run them: the Gacha scene's panel built by the host,
	// against the game-server stand-in and the masters of ModelMasters.
	[Collection("PlayerLoop")]
	public class GachaTests : IDisposable
	{
		/// <summary>
		/// A dialog the tests only inspect. It keeps the ControllerRequest it was loaded with, so a
		/// test can read the arguments the panel passed, and it takes the request's closeEvent as
		/// its onCloseStart.
		/// </summary>
		public class Dialog : DialogController
		{
			public ControllerRequest request;

			public override IEnumerator OnLoad(ControllerRequest request)
			{
				this.request = request;
				onCloseStart = request.Get<OnCloseStart>("closeEvent");
				// Loading ends in the first step, with nothing to wait for.
				yield break;
			}
		}

		/// <summary>
		/// ORB is replaced in each reply: 100 at the start, 95 after a draw. pay_orb 10 comes back
		/// as "Paid orbs: 10" on the limited button.
		/// </summary>
		const string User = @"{""user"":{""uid"":41,""job_id"":1,""orb"":ORB,""avatar"":{""gender"":1,""eye"":3,""hair"":4,""mouth"":2},""privacy_data"":{""pay_orb"":10},
			""status"":{""uid"":41,""job_id"":1,""avatar"":{""gender"":1,""eye"":3,""hair"":4},""dress"":{""mainweapon"":{""aid"":1,""mid"":100,""level"":3}}}},""guild"":{""id"":4}}";
		const string Cap = @"{""text"":""Cap set"",""name"":""Cap"",""artifact_ids"":[120],""job_ids"":[1],""level_max"":30,""status"":[{""l"":""HP"",""v"":60}]}";
		/// <summary>
		/// Kept static readonly rather than const because next_date is built from the current time.
		/// At 2.5 hours ahead, the limited button reads "Opens in 2h". The ticket entry's
		/// stock_amount 4 shows on the confirm dialog, and the eleven-draw's mileage 5 shows as
		/// "×5".
		/// </summary>
		static readonly string Blades = @"{""id"":1,""title"":""Blades"",""type"":""weapon"",""ticket_image"":""ticket_blade"",
			""weapon"":[{""index"":0,""before"":{""artifact_id"":110,""passive"":""Sharp"",""movie"":""flash.mp4""},""after"":{""artifact_id"":111,""passive"":""Sharper""}}],
			""guard"":[{""index"":1,""before"":" + Cap + @",""after"":{""text"":""""}}],""anima"":[{""index"":2,""before"":{""artifact_id"":130,""passive"":""Glow"",""movie"":""wisp.mp4""}}],
			""pay_infos"":[{""type"":""pay_orb"",""need_amount"":3,""stock_amount"":10,""next_date"":""" + DateTime.Now.AddHours(2.5).ToString("s") + @"""},
				{""type"":""ticket"",""count"":1,""need_amount"":1,""stock_amount"":4,""mileage"":1},{""type"":""orb"",""count"":1,""need_amount"":5,""stock_amount"":100},
				{""type"":""orb"",""count"":11,""need_amount"":50,""stock_amount"":100,""mileage"":5}]}";
		/// <summary>
		/// The second banner in list order, reached with one Next in the no-orb test.
		/// </summary>
		const string Caps = @"{""id"":2,""title"":""Caps"",""type"":""armor"",""guard"":[{""index"":0,""before"":" + Cap + @",""after"":{""text"":""""}}],
			""pay_infos"":[{""type"":""orb"",""count"":1,""need_amount"":5,""stock_amount"":3},{""type"":""orb"",""count"":11,""need_amount"":50,""stock_amount"":3}]}";
		/// <summary>
		/// A direct-payment draw: price 480 shows on the job panel's button, and item id
		/// gacha_direct_3 reaches the purchase dialog.
		/// </summary>
		const string Jobs = @"{""id"":3,""title"":""Jobs"",""type"":""job"",""weapon"":[{""index"":0,""before"":{""artifact_id"":110,""passive"":""Sharp""}}],
			""pay_infos"":[{""type"":""direct"",""price"":480,""item"":{""id"":""gacha_direct_3""}}]}";
		// A 1x1 PNG.
		static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

		/// <summary>
		/// The server's answer files live here, one per request path; Dispose deletes the folder.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "gacha-" + Guid.NewGuid().ToString("N"));
		readonly GameServer server;
		readonly SceneManager scenes;

		public GachaTests()
		{
			PlayerLoop.Reset();
			Application.dataPath = SdkTests.Assets;
			ModelMasters.Use();
			server = ServiceTests.Serve(folder);
			// The Main scene is loaded before InitializeFields, so App.Global's SceneManager
			// exists when the next line reads it.
			UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
			App.AppInitialize.InitializeFields();
			scenes = App.Global.SceneManager;
			// Each test starts with an empty GameObjectCacher.
			GameObjectCacher.Instance.Clear();
			SceneManagerTests.Prefab("DialogBackground").AddComponent<UIPanel>();
			foreach (var name in new[] { "ShopDialog", "PremiumBuyConfirmDialog", "WebViewDialog" })
				Wire(SceneManagerTests.Prefab(name).AddComponent<Dialog>());
			Wire(SceneManagerTests.Prefab("ConfirmDialog").AddComponent<ConfirmDialogController>());
			Wire(SceneManagerTests.Prefab("OrbGachaConfirmDialog").AddComponent<OrbGachaConfirmDialogController>());
			Reply("/user/get", User.Replace("ORB", "100"));
			Reply("/gacha/list", "{\"gachas\":[" + Blades + "," + Caps + "," + Jobs + "]}");
			Reply("/feature/list", @"{""features"":[{""sub_type"":""guild""},{""sub_type"":""maze"",""ep_image"":""ep_maze""}],""boosts"":[{""artifact_id"":110}]}");
			// Only gacha 1 has a pickup image on the server, so banner 1 loads the PNG's 1-pixel
			// width. The others get a reply that is no image and read as the 8x8 texture.
			ServiceTests.Reply(folder, "gacha/pickup/1.jpg", Png);
			// The user is fetched once before any panel opens, so the header and the pay-orb text
			// have values.
			ServiceTests.Run(App.Global.UserService.RequestOwnUser(false));
		}

		public void Dispose()
		{
			server.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// "/user/get" becomes the file "user/get.json" under the folder. A later call overwrites
		/// it, and the next request to that path gets the new body.
		/// </summary>
		void Reply(string path, string json)
		{
			ServiceTests.Reply(folder, path.Trim('/') + ".json", System.Text.Encoding.UTF8.GetBytes(json));
		}

		static void Until(Func<bool> done)
		{
			// Each try steps the loop once and sleeps 1 ms so HTTP replies can arrive. The cap of
			// 3000 tries keeps a stuck screen from hanging the run, and the assertion after the
			// loop reports it.
			for (int i = 0; i < 3000 && !done(); i++)
			{
				PlayerLoop.Step();
				Thread.Sleep(1);
			}
			Assert.True(done(), "the screen did not get there");
		}

		static GameObject Child(Transform parent, string name)
		{
			var child = SceneManagerTests.Child(parent.gameObject, name);
			// Every generated object carries a RectTransform, as UI objects in a scene do.
			child.AddComponent<RectTransform>();
			return child;
		}

		// The host's part, what the scene file holds: each serialized field still unset gets an object of its own under the
		// component's (a widget in a frame of its own, an array three, a Transform five dots with a mark each); a field of
		// a type an ancestor carries points at that ancestor.
		static void Wire(Component owner)
		{
			// Walks from the concrete type up to, but not including, MonoBehaviour. DeclaredOnly
			// visits each level's fields once. A field that is already set, like one assigned
			// before Wire runs, is left alone.
			for (var type = owner.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(owner) == null)
						field.SetValue(owner, Make(field.FieldType, owner.transform, field.Name));
		}

		static object Make(Type type, Transform parent, string name)
		{
			if (type.IsArray)
			{
				// An array gets three elements, named field0 to field2, each made by the same
				// rules.
				var array = Array.CreateInstance(type.GetElementType(), 3);
				for (int i = 0; i < 3; i++)
					array.SetValue(Make(type.GetElementType(), parent, name + i), i);
				return array;
			}
			// A [Serializable] struct becomes a row object, and its fields are made under it.
			// Three such rows are what the preview test reads as paramContents, with title and
			// value Text in each.
			if (type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive)
			{
				var row = Child(parent, name).transform;
				var value = Activator.CreateInstance(type);
				foreach (var field in type.GetFields())
					field.SetValue(value, Make(field.FieldType, row, field.Name));
				return value;
			}
			if (type == typeof(GameObject))
				return Child(parent, name);
			if (type == typeof(Transform))
			{
				// Five dots, each with a "mark" child, under the field's own object.
				var dots = Child(parent, name).transform;
				for (int i = 0; i < 5; i++)
					Child(Child(dots, "dot" + i).transform, "mark");
				return dots;
			}
			// Other non-component types get null: Wire skips fields that are already set, and
			// value-type fields are never null.
			if (!typeof(MonoBehaviour).IsAssignableFrom(type))
				return null;
			// A back-reference to an enclosing controller resolves to that instance, rather than
			// building a second one that would build its own children again.
			for (var t = parent; t != null; t = t.parent)
				if (t.GetComponent(type) != null)
					return t.GetComponent(type);
			// The widget sits in a frame of its own, so its transform.parent is a separate object.
			// The tests check that frame's active state, as with the bonus badge.
			var component = Child(Child(parent, name).transform, name).AddComponent(type);
			// The new component is wired in turn, so nested controllers get their fields as well.
			Wire(component);
			return component;
		}

		// Loads the gacha panel as SceneManager does: the Gacha scene comes up with the panel's prefab.
		GachaTopPanelController Open()
		{
			var prefab = SceneManagerTests.Prefab("GachaTopPanel");
			var animation = prefab.AddComponent<PanelAnimation>();
			animation.animationTarget = prefab.AddComponent<UIPanel>();
			var panel = prefab.AddComponent<GachaTopPanelController>();
			panel.controllerAnimation = animation;
			var top = Child(prefab.transform, "GachaTop");
			top.AddComponent<GraphicRaycaster>();
			var topController = top.AddComponent<GachaTopController>();
			// gachaTopController is private, so it is set directly before the top controller is
			// wired.
			typeof(GachaTopPanelController).GetField("gachaTopController", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, topController);
			Wire(topController);
			var g3d = SceneManagerTests.Field<Gacha3DController>(topController, "gacha3DController");
			// The detail kit starts inactive.
			SceneManagerTests.Field<uiBehaviourControlKit>(g3d, "detailControll").gameObject.SetActive(false);
			// Each play-movie button of both commentary controllers gets a "label" child with a
			// Text.
			foreach (var commentary in new[] { "viewCommentaryController", "viewCommentaryControllerForSkill" })
				Child(SceneManagerTests.Field<GameObject>(SceneManagerTests.Field<GachaViewCommentaryController>(g3d, commentary), "playMovieButton").transform, "label").AddComponent<Text>();

			// The load starts and runs one step before the Scene object with the panel's prefab
			// appears, as the Gacha scene comes up after SceneManager asks for the panel.
			CoroutineWrapper.BeginCoroutine(scenes.LoadPanel(SceneManager.Panel.GachaTopPanel));
			PlayerLoop.Step();
			new GameObject("Scene").AddComponent<SceneController>().panelPrefabs = new[] { prefab };
			Until(() => !scenes.loadingPanel);
			var loaded = (GachaTopPanelController)scenes.GetCurrentPanel();
			// After loading, the panel may still be waiting or tweening; the tests start from
			// rest.
			Until(() => Ready(loaded));
			return loaded;
		}

		static bool Ready(GachaTopPanelController panel)
		{
			// At rest, the top controller is neither waiting nor tweening.
			return !panel.GachaTopController.isRunningWait && !panel.GachaTopController.isTweening;
		}

		static GachaPanelController Banners(GachaTopPanelController panel)
		{
			return panel.GachaTopController.GachaPanelController;
		}

		static void Next(GachaTopPanelController panel)
		{
			Until(() => Ready(panel));
			// Passing true moves to the next banner. One step lets the click start before Until
			// waits for rest again.
			Banners(panel).OnClickRotateGachaBannerButton(true);
			PlayerLoop.Step();
			Until(() => Ready(panel));
		}

		static bool Raycasting(GachaTopPanelController panel)
		{
			// The raycaster is off while a dialog, a draw or a purchase holds the screen, and back
			// on when the top takes input again.
			return panel.GachaTopController.GetComponent<GraphicRaycaster>().enabled;
		}

		T Shown<T>(SceneManager.Prefabs prefab) where T : DialogController
		{
			// Waits until the dialog is active and no dialog is still loading, so its OnLoad has
			// run.
			Until(() => scenes.DialogIsActive(prefab) && !scenes.dialogLoading);
			return (T)scenes.FindDialog(prefab);
		}

		[Fact]
		public void BannersFromTheListRotateByArrowAndSwipe()
		{
			var panel = Open();
			var banners = Banners(panel);
			var root = SceneManagerTests.Field<GameObject>(banners, "contentRoot").transform;
			var scrollbar = SceneManagerTests.Field<ScrollRect>(banners, "scrollRect").horizontalScrollbar;
			GachaBannerController Banner(int id) => root.GetComponentsInChildren<GachaBannerController>().First(b => b.Gacha.id == id);

			// Gacha 1 is chosen and sits in the middle, with its neighbours wrapped around it: 3
			// before, 2 after.
			Assert.Equal(new[] { 3, 1, 2 }, root.GetComponentsInChildren<GachaBannerController>().Select(b => b.Gacha.id));
			Assert.Equal(1, banners.GachaContent.id);
			Until(() => SceneManagerTests.Field<RawImage>(Banner(1), "image").texture != null && SceneManagerTests.Field<RawImage>(Banner(2), "image").texture != null);
			Assert.Equal(1, SceneManagerTests.Field<RawImage>(Banner(1), "image").texture.width);
			Assert.Equal(8, SceneManagerTests.Field<RawImage>(Banner(2), "image").texture.width);

			Next(panel);
			Assert.Equal(2, banners.GachaContent.id);
			// After a move, the chosen banner sits again in the middle child, with the scrollbar
			// at 0.5.
			Assert.Equal(0.5f, scrollbar.value, 3);
			Assert.Equal(2, root.GetChild(1).GetComponent<GachaBannerController>().Gacha.id);

			// A finger drags most of a slot on and lets go: the banner nearest snaps in and is chosen.
			Input.SetTouches(new Touch { phase = TouchPhase.Began });
			PlayerLoop.Step();
			// The drag is played as the host would: a finger down, the scrollbar pushed most of a
			// slot on, and the finger lifted.
			scrollbar.value = 0.9f;
			Input.SetTouches();
			// Thirty steps give the snap its time before the chosen banner is read.
			PlayerLoop.Run(30);
			Until(() => Ready(panel));
			Assert.Equal(3, banners.GachaContent.id);
			Assert.Equal(0.5f, scrollbar.value, 3);
			Assert.Equal(3, root.GetChild(1).GetComponent<GachaBannerController>().Gacha.id);
			// The third indicator, for the third banner, has its mark shown.
			Assert.True(SceneManagerTests.Field<Transform>(banners, "indicatorParent").GetChild(2).GetChild(0).gameObject.activeSelf);
		}

		[Fact]
		public void OneDrawRepeatedTurnsBothWays()
		{
			Reply("/gacha/list", "{\"gachas\":[" + Blades + "]}");
			var panel = Open();
			// A single gacha still fills three banner slots.
			Assert.Equal(3, SceneManagerTests.Field<GameObject>(Banners(panel), "contentRoot").transform.childCount);

			Banners(panel).OnClickRotateGachaBannerButton(false);
			PlayerLoop.Step();
			Next(panel);
			Assert.Equal(1, Banners(panel).GachaContent.id);
		}

		[Fact]
		public void DrawButtonsShowCostMedalsTicketsAndTimes()
		{
			var panel = Open();
			var buttons = SceneManagerTests.Field<GachaLotButtonPanelController>(Banners(panel), "lotButtonPanel");

			Assert.True(buttons.gameObject.activeSelf);
			// Cost 3 comes from the pay_orb entry. The button is off because next_date is still
			// ahead.
			Assert.Equal("3", buttons.limited.costText.text);
			Assert.False(buttons.limited.lotButton.enabled);
			Assert.Equal("Opens in 2h", buttons.limited.nextTime.text);
			Assert.Equal("Paid orbs: 10", buttons.limited.payOrbAmount.text);
			Assert.True(buttons.medal.gameObject.activeSelf);
			Assert.False(buttons.single.gameObject.activeSelf);
			// The ticket entry fills the medal button: cost 1 and "×1". Its icon is the gacha's
			// ticket_image.
			Assert.Equal("1", buttons.medal.costText.text);
			Assert.Equal("×1", buttons.medal.rareMedalNum.text);
			Assert.Equal("ticket_blade", buttons.medal.medalIcon.spriteName);
			Assert.Equal("50", buttons.eleven.costText.text);
			Assert.Equal("×5", buttons.eleven.rareMedalNum.text);
			Assert.False(buttons.direct.gameObject.activeSelf);

			// Two moves from Blades reach Jobs. The draw panel hides, and the job panel shows the
			// direct button.
			Next(panel);
			Next(panel);
			var job = SceneManagerTests.Field<GachaLotButtonPanelController>(Banners(panel), "lotButtonPanelForJob");
			Assert.False(buttons.gameObject.activeSelf);
			Assert.True(job.direct.gameObject.activeSelf);
			Assert.Equal("480", job.direct.costText.text);
			Assert.Equal("gacha_label_detail", job.directButtonTitle.spriteName);
		}

		[Fact]
		public void ADrawAfterTheConfirmReachesTheServerAndTheTopResumes()
		{
			var panel = Open();
			Banners(panel).OnClickStartGachaButton();
			var confirm = Shown<OrbGachaConfirmDialogController>(SceneManager.Prefabs.OrbGachaConfirmDialog);
			// While the confirm dialog is up, the top takes no input.
			Assert.False(Raycasting(panel));
			Assert.Equal("Blades", SceneManagerTests.Field<UILabel>(confirm, "title").text);
			// Stock 4 is the ticket entry's stock_amount.
			Assert.Equal("4", SceneManagerTests.Field<UILabel>(confirm, "stock").text);
			Assert.Equal("ticket_blade", SceneManagerTests.Field<UISprite>(confirm, "ticketIcon").spriteName);

			// The replies change before OK, so the refresh after the draw sees 95 orbs and a
			// two-gacha list.
			Reply("/user/get", User.Replace("ORB", "95"));
			Reply("/gacha/list", "{\"gachas\":[" + Blades + "," + Caps + "]}");
			confirm.OnClickOkButton();
			var header = SceneManagerTests.Field<HeaderController>(panel.GachaTopController, "header");
			Until(() => SceneManagerTests.Field<Text>(header, "orb").text == "95");

			// The draw posts the ticket entry of gacha 1: type ticket, count 1.
			Assert.Contains("POST /gacha/draw id=1&type=ticket&count=1", server.Requests);
			// Two gachas give four banner slots.
			Assert.Equal(4, SceneManagerTests.Field<GameObject>(Banners(panel), "contentRoot").transform.childCount);
			Until(() => Ready(panel) && Raycasting(panel));
			Assert.False(scenes.DialogIsActive());
		}

		[Fact]
		public void TooFewOrbsOffersTheShopAndTheListIsReadAgainAfter()
		{
			var panel = Open();
			Next(panel);
			Banners(panel).OnClickStartGachaButton();
			var confirm = Shown<ConfirmDialogController>(SceneManager.Prefabs.ConfirmDialog);
			// The message shows as its key.
			Assert.Equal("gacha_noorb_error", confirm.confirm.text);
			Assert.False(Raycasting(panel));

			confirm.OnClickYesButton();
			var shop = Shown<Dialog>(SceneManager.Prefabs.ShopDialog);
			// The list requests are counted before the shop closes, so the check after Until sees
			// exactly the one re-read that closing brings.
			int lists = server.Requests.Count(r => r.StartsWith("POST /gacha/list"));
			shop.Close(true);
			Until(() => Raycasting(panel));
			Assert.Equal(lists + 1, server.Requests.Count(r => r.StartsWith("POST /gacha/list")));
			// The re-read list keeps the chosen gacha, 2.
			Assert.Equal(2, Banners(panel).GachaContent.id);
		}

		[Fact]
		public void ADirectPaymentDrawGoesThroughThePurchaseAndEndsUnpaid()
		{
			var panel = Open();
			Next(panel);
			Next(panel);
			Banners(panel).OnClickDirectGachaButton();
			Assert.False(Raycasting(panel));
			// Nobody answers the product list: the purchase dialog opens once the wait is over.
			PlayerLoop.Run(200);
			Assert.False(scenes.DialogIsActive());
			var buy = Shown<Dialog>(SceneManager.Prefabs.PremiumBuyConfirmDialog);
			var item = buy.request.Get<ShopPremiumItem>("item") as ShopDirectItem;
			Assert.Equal("gacha_direct_3", item.id);
			Assert.True(buy.request.Get<bool>("isDirectPaymentItem"));

			bool paid = false;
			// With no store answering, the purchase ends without calling back, so paid stays
			// false.
			Purchase.Execute(item.id, info => paid = true);
			Until(() => Purchase.isDone);
			buy.Close(true);
			Until(() => Raycasting(panel));
			Assert.False(paid);
		}

		[Fact]
		public void ThePreviewShowsEachContentAndSwitchesGenderRarityAndItem()
		{
			var panel = Open();
			var g3d = SceneManagerTests.Field<Gacha3DController>(panel.GachaTopController, "gacha3DController");
			var title = SceneManagerTests.Field<Text>(g3d, "title");
			// The three rows that Make built for the struct array.
			var rows = (IList)SceneManagerTests.Field<object>(g3d, "paramContents");
			string Row(int i, string part) => SceneManagerTests.Field<Text>(rows[i], part).text;
			GameObject Get(string name) => SceneManagerTests.Field<GameObject>(g3d, name);
			var artifactView = SceneManagerTests.Field<RotateArtifactView>(g3d, "rotateArtifactView");
			// The avatar that armour items are tried on.
			var avatar = panel.GachaTopController.GetComponentInChildren<App.View.Common.AvatarRenderTexture>().avatar;

			// The first weapon, artifact 110 with rarity 4, is shown first, with its first two
			// stats and the third row's frame hidden.
			Assert.Equal("Blade", title.text);
			Assert.Equal(new[] { "HP", "500", "StatusTypeAtkPhyUp", "80" }, new[] { Row(0, "title"), Row(0, "value"), Row(1, "title"), Row(1, "value") });
			Assert.False(SceneManagerTests.Field<Text>(rows[2], "title").transform.parent.gameObject.activeSelf);
			Assert.Equal("artifact_type_onehand_sword", SceneManagerTests.Field<Text>(SceneManagerTests.Field<GachaContentTypeNameInitializer>(g3d, "typeName"), "label4").text);
			Assert.True(Get("objIntroductionRarity4").activeSelf);
			Assert.Equal(110, artifactView.artifact.id);
			// ep_maze is the maze feature's image, used as the weapon's bonus badge.
			Assert.Equal("ep_maze", SceneManagerTests.Field<Image_NGUI>(g3d, "bonusIconImageWeapon").spriteName);
			var detail = SceneManagerTests.Field<GachaViewDetailController>(g3d, "viewDetailControllerForWeapon");
			Assert.Contains(">100</color>", SceneManagerTests.Field<Text>(((IList)SceneManagerTests.Field<object>(detail, "paramContent"))[0], "value").text);
			Assert.Equal("Fighter", SceneManagerTests.Field<GameObject>(detail, "jobParent").GetComponentInChildren<Text>().text);
			Assert.Equal("Flash", SceneManagerTests.Field<Text>(SceneManagerTests.Field<GachaViewCommentaryController>(g3d, "viewCommentaryControllerForSkill"), "title").text);

			g3d.OnClickGenderButton();
			Until(() => !g3d.isRunningWait);
			Assert.Equal("Blade F", title.text);
			// The gender button switches the title to its F form and the artifact view to gender
			// 2.
			Assert.Equal(2, artifactView.gender);

			g3d.OnClickChangeRarityButton();
			Until(() => !g3d.isRunningWait);
			Assert.Equal("Blade EX", title.text);
			Assert.Equal("700", Row(0, "value"));
			Assert.True(Get("objIntroductionRarity5").activeSelf);
			// A second rarity click comes before the next item.
			g3d.OnClickChangeRarityButton();
			Until(() => !g3d.isRunningWait);

			// The next item, an armour set, is worn by the player's avatar in its slot.
			g3d.OnClickRenderTexture();
			Until(() => !g3d.isRunningWait);
			Assert.Equal("Cap", title.text);
			Assert.Equal(new[] { "HP", "60" }, new[] { Row(0, "title"), Row(0, "value") });
			// The Cap set's artifact 120 goes into the avatar's head slot, and the main weapon is
			// taken off.
			Assert.Equal(120, avatar.dress["head"].artifactMasterId);
			Assert.False(avatar.dress.ContainsKey("mainweapon"));
			Assert.True(Get("genderButton").activeSelf);

			g3d.OnClickRenderTexture();
			Until(() => !g3d.isRunningWait);
			Assert.Equal("Wisp", title.text);
			Assert.True(Get("objIntroductionRarity3").activeSelf);
			// The anima item, Wisp, shows rarity 3 and has no gender button.
			Assert.False(Get("genderButton").activeSelf);

			// Left alone, the preview moves on every ten seconds, round to the first item.
			PlayerLoop.Run(310);
			Until(() => !g3d.isRunningWait);
			// The automatic advance wraps from Wisp back to the blade, still in the F form.
			Assert.Equal("Blade F", title.text);
			PlayerLoop.Run(310);
			Until(() => !g3d.isRunningWait);
			Assert.Equal("Cap", title.text);

			// With no avatar, the evolved form chosen on the blade leaves the next armour set, which has none, in its base form.
			var blades = Banners(panel).GachaContent;
			// Reset to the first blade with no avatar.
			g3d.InitializeGacha(blades, blades.weapon[0], null);
			Until(() => !g3d.isRunningWait);
			g3d.OnClickChangeRarityButton();
			Until(() => !g3d.isRunningWait);
			g3d.OnClickRenderTexture();
			Until(() => !g3d.isRunningWait);
			Assert.Equal("Cap", title.text);
			// The Cap set has no evolved form, so rarity 4 is shown.
			Assert.True(Get("objIntroductionRarity4").activeSelf);
		}

		[Fact]
		public void OddsAndTheLegalNoticeOpenTheWebView()
		{
			var panel = Open();
			Banners(panel).OnClickOddsButton();
			var web = Shown<Dialog>(SceneManager.Prefabs.WebViewDialog);
			// The odds open the feature page for the current gacha id, 1.
			Assert.Equal("feature/index/1", web.request.Get<string>("url"));
			web.Close(true);
			Until(() => !scenes.DialogIsActive());

			panel.GachaTopController.ShowWebviewTokusho();
			web = Shown<Dialog>(SceneManager.Prefabs.WebViewDialog);
			Assert.Equal("law/tokusho", web.request.Get<string>("url"));
		}

		[Fact]
		public void ListsAndContentsThatShowNothingEndWithoutHanging()
		{
			// The only draw, a sold-out start-dash one, gets no banner.
			Reply("/gacha/list", @"{""gachas"":[{""id"":5,""type"":""start_dash"",""pay_info"":{""stock_amount"":0},""pay_infos"":[]}]}");
			Reply("/feature/list", @"{""features"":[{""sub_type"":""guild""}],""boosts"":[{""artifact_id"":110}]}");
			var panel = Open();
			// The list's only gacha is a start_dash draw with stock 0, which gets no banner, so no
			// slots are made.
			Assert.Equal(0, SceneManagerTests.Field<GameObject>(Banners(panel), "contentRoot").transform.childCount);

			// Contents from index 1 on leave the first place empty; a boost with no event of points shows its badge bare.
			var g3d = SceneManagerTests.Field<Gacha3DController>(panel.GachaTopController, "gacha3DController");
			var avatar = panel.GachaTopController.GetComponentInChildren<App.View.Common.AvatarRenderTexture>().avatar;
			var weapon = new WeaponGachaContents { index = 1, before = new WeaponGachaContent { artifact_id = 110, passive = "" } };
			g3d.InitializeGacha(new Gacha { weapon = new[] { weapon } }, weapon, avatar);
			// With index 1 and nothing at index 0, the title stays empty.
			Assert.Equal("", SceneManagerTests.Field<Text>(g3d, "title").text);

			weapon.index = 0;
			g3d.InitializeGacha(new Gacha { weapon = new[] { weapon } }, weapon, avatar);
			Assert.Equal("Blade", SceneManagerTests.Field<Text>(g3d, "title").text);
			var badge = SceneManagerTests.Field<Image_NGUI>(g3d, "bonusIconImageWeapon");
			Assert.True(badge.transform.parent.gameObject.activeSelf);
			// With no maze feature in the list, the badge frame is still shown but its sprite
			// stays unset.
			Assert.Null(badge.spriteName);
		}
	}
}
