/*
 * Drives the shop dialogs, the orb confirm that restores AP, the premium and direct package
 * purchases and the skill-learn confirm through Global.SceneManager. Canned replies are queued on
 * a ServiceTests instance, and the requests its server received are read back to check what was
 * sent. The constructor resets the scene, app fields and object cache, then loads a user with 100
 * orbs and 5 guild coins, so each test starts from that user. Before opening anything, a test
 * registers the dialogs it needs with DialogPrefab or ShopPrefab. Wire fills a controller's empty
 * component fields with children so the controller finds the parts it expects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using App;
using App.Controller;
using App.Controller.Shop;
using App.Model.Master;
using App.Util;
using App.View.Common;
using App.View.Common.Button;
using App.View.Shop;
using UnityEngine;
using Xunit;
using SceneManager = App.Util.SceneManager;

namespace Game.Tests
{
	// The shop dialogs and the skill-learn dialog as SceneManager opens them, with the prefabs the host registers,
	// against the game-server stand-in.
	[Collection("PlayerLoop")]
	public class ShopTests : IDisposable
	{
		/// <summary>
		/// User reply template for /user/get, with ORB and DATE swapped in by ReplyUser. guild_coin
		/// 5 is the guild point the premium-tab test reads back. ap 20 of ap_max 100 leaves the 80
		/// missing AP the restore test counts.
		/// </summary>
		const string User = @"{""user"":{""uid"":41,""orb"":ORB,""ap"":20,""ap_max"":100,""ap_date"":""DATE"",
			""privacy_data"":{""guild_coin"":5},""status"":{}},""guild"":{}}";

		/// <summary>
		/// Each test gets its own ServiceTests, and Dispose releases it when the test ends.
		/// </summary>
		readonly ServiceTests services = new ServiceTests();
		readonly GameObject scene;

		public ShopTests()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
			AppInitialize.InitializeFields();
			GameObjectCacher.Instance.Clear();
			ModelMasters.Use();
			SceneManagerTests.Prefab("DialogBackground").AddComponent<UIPanel>();
			scene = SceneManagerTests.Scene();
			// The reply is queued before RequestOwnUser runs, and Run waits for the request to
			// finish, so OwnUser already holds 100 orbs when a test body starts.
			ReplyUser(100);
			ServiceTests.Run(Global.UserService.RequestOwnUser(false));
		}

		public void Dispose()
		{
			services.Dispose();
		}

		void ReplyUser(int orb)
		{
			// With ap_date set to now, no AP has been recovered yet, so current AP stays at 20.
			// The orb count goes in unquoted, as a JSON number.
			services.Reply("/user/get", User.Replace("DATE", DateTime.Now.ToString("s")).Replace("ORB", orb.ToString()));
		}

		List<string> Requests
		{
			// Each request as "METHOD path params", in arrival order; tests read the last entries
			// to check the most recent calls.
			get { return services.server.Requests; }
		}

		// Gives each empty component field (public or serialized) a child carrying that component, as the prefab's author did.
		static T Wire<T>(T component) where T : Component
		{
			// DeclaredOnly returns only one level's own fields, so the loop climbs from the
			// concrete type up to MonoBehaviour, which it excludes. A field is filled only if it
			// is still null, so fields set earlier by the caller are kept and a second Wire adds
			// nothing. Abstract types are skipped because AddComponent cannot create them. A
			// Transform field takes the new child's own transform, and controllerAnimation is left
			// null.
			for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && typeof(Component).IsAssignableFrom(field.FieldType)
						&& !field.FieldType.IsAbstract && field.GetValue(component) == null && field.Name != "controllerAnimation")
					{
						var child = SceneManagerTests.Child(component.gameObject, field.Name);
						field.SetValue(component, field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType));
					}
			return component;
		}

		static T Dialog<T>(T dialog) where T : DialogController
		{
			// The close button starts disabled, so if a test later sees buttonEnabled true, the
			// dialog itself turned it on.
			dialog.panels = new[] { SceneManagerTests.Child(dialog.gameObject, "Panel").AddComponent<UIPanel>() };
			Wire(dialog).closeDialogButton.buttonEnabled = false;
			return dialog;
		}

		static T DialogPrefab<T>(SceneManager.Prefabs prefab) where T : DialogController
		{
			// Registers the prefab under the enum member's name, then adds and wires the
			// controller. Tests that need the shown instance fetch it with FindDialog rather than
			// use this return value.
			return Dialog(SceneManagerTests.Prefab(prefab.ToString()).AddComponent<T>());
		}

		// The shop with its four tabs, ticker and child buy dialogs; package rows carry a ShopItemView.
		static void ShopPrefab()
		{
			var shop = DialogPrefab<ShopDialogController>(SceneManager.Prefabs.ShopDialog);
			// This order sets tabIndex 0 to orb, 1 to item, 2 to premium and 3 to guild; the
			// premium test relies on it when it reads tabs[2].
			var tabs = new ShopTabController[] { shop.orbTab, shop.itemTab, shop.premiumTab, shop.guildTab };
			for (int i = 0; i < tabs.Length; i++)
			{
				// The tab is wired first so its list field exists before the list itself is wired.
				// Row templates and the tabs start inactive.
				var list = Wire(Wire(tabs[i]).list);
				list.itemPrefab = SceneManagerTests.Child(list.gameObject, "Row");
				Wire(list.itemPrefab.AddComponent<ShopItemView>());
				list.itemPrefab.SetActive(false);
				tabs[i].gameObject.SetActive(false);
				var button = SceneManagerTests.Child(shop.tabManager.gameObject, "Tab" + i).AddComponent<TabChangeButton>();
				button.tabIndex = i;
				button.tab = tabs[i];
				shop.tabManager.tabs.Add(button.gameObject);
			}
			// markyController is not reachable from outside, so Field reads it. Its UIWidget gets
			// a non-zero width before Wire.
			var marky = SceneManagerTests.Field<MarkyController>(shop, "markyController");
			marky.gameObject.AddComponent<UIWidget>().width = 400;
			Wire(marky);
			// The premium buy dialog lives inside the shop, so it gets Dialog's panel and wiring
			// here. Its package list has its own inactive row template.
			var package = Wire(SceneManagerTests.Field<ScrollView>(Dialog(shop.premiumBuyDialog), "package"));
			package.itemPrefab = SceneManagerTests.Child(package.gameObject, "Row");
			package.itemPrefab.SetActive(false);
			foreach (var child in new DialogController[] { shop.buyDialog, shop.premiumBuyDialog, shop.ageVerificationDialog })
				child.gameObject.SetActive(false);
		}

		ShopDialogController OpenShop(params object[] request)
		{
			ShopPrefab();
			new GameObject("UICamera").AddComponent<Camera>();
			CoroutineWrapper.BeginCoroutine(Global.SceneManager.ShowDialog(SceneManager.Prefabs.ShopDialog, ControllerRequest.Create(request)));
			// The wait ends only after /shop/list has been requested and both tab and dialog
			// loading are over, so the tab rows are filled before the test reads them.
			ServiceTests.Until(() => Requests.Contains("GET /shop/list") && !Global.SceneManager.tabLoading && !Global.SceneManager.dialogLoading);
			return (ShopDialogController)Global.SceneManager.FindDialog(SceneManager.Prefabs.ShopDialog);
		}

		static List<ShopItemView> Rows(ShopTabController tab)
		{
			var rows = new List<ShopItemView>();
			// Only active children are counted, which leaves out the inactive Row template and any
			// rows the tab has hidden.
			foreach (Transform row in tab.list.grid)
				if (row.gameObject.activeSelf)
					rows.Add(row.GetComponent<ShopItemView>());
			return rows;
		}

		static string Date(int days)
		{
			return DateTime.Now.AddDays(days).ToString("s");
		}

		void ReplyShopList()
		{
			// p1 costs 30 orbs, which the user can afford. p2 ended yesterday and p3 has no
			// remaining count, so neither gets a row. p4 costs 500 orbs, more than the user holds.
			// d1 comes from direct_list and has a price but no orb cost. Both tickers run from
			// yesterday to tomorrow.
			services.Reply("/shop/list", @"{""lupi_orb_list"":[],""item_list"":[],""guild_list"":[],
				""premium_list"":[
					{""id"":""p1"",""name"":""Pack"",""price"":30,""orb"":30,""remain_count"":1,""buy_limit_quantity"":1,""quantity"":50,""package"":[{""type"":""lupi"",""quantity"":9}]},
					{""id"":""p2"",""name"":""Closed"",""remain_count"":1,""buy_limit_quantity"":1,""end_date"":""" + Date(-1) + @"""},
					{""id"":""p3"",""name"":""Sold out"",""remain_count"":0,""buy_limit_quantity"":1},
					{""id"":""p4"",""name"":""Dear"",""price"":500,""orb"":500,""remain_count"":1,""buy_limit_quantity"":1,""end_date"":""" + Date(1) + @"""}],
				""direct_list"":[{""id"":""d1"",""name"":""Direct"",""price"":120,""remain_count"":1,""buy_limit_quantity"":1}],
				""ticker_list"":[
					{""type"":""premium"",""ticker_text"":""Premium sale"",""start_date"":""" + Date(-1) + @""",""end_date"":""" + Date(1) + @"""},
					{""type"":""guild"",""ticker_text"":""Guild sale"",""start_date"":""" + Date(-1) + @""",""end_date"":""" + Date(1) + @"""}]}");
		}

		[Fact]
		public void ShopOpensOnThePremiumTabWithTheOpenPackagesAndItsTicker()
		{
			ReplyShopList();
			var shop = OpenShop("showPremium", true);

			Assert.Same(shop.premiumTab, Global.SceneManager.GetCurrentTab(shop));
			Assert.True(shop.premiumTab.gameObject.activeSelf);
			Assert.False(shop.orbTab.gameObject.activeSelf);
			// The direct row comes first, then the premium rows left once the closed p2 and the
			// sold-out p3 are dropped.
			Assert.Equal(new[] { "Direct", "Pack", "Dear" }, Rows(shop.premiumTab).ConvertAll(row => row.name.text));
			// The button of the selected tab (index 2, premium) sits 10 units higher than an
			// unselected one.
			Assert.Equal(10f, shop.tabManager.tabs[2].transform.localPosition.y);
			Assert.Equal(0f, shop.tabManager.tabs[0].transform.localPosition.y);
			Assert.Equal("5", shop.guildTab.guildPoint.text);
			var marky = SceneManagerTests.Field<MarkyController>(shop, "markyController");
			// The ticker label is filled over later frames, so the test waits for it; the expected
			// text belongs to the premium-type ticker.
			ServiceTests.Until(() => marky.label.text == "Premium sale");
		}

		[Fact]
		public void OrbsSpentOnApRestoreItReloadTheUserAndClose()
		{
			var dialog = DialogPrefab<ShopConfirmDialogController>(SceneManager.Prefabs.OrbConfirmDialog);
			int processed = 0, closed = 0;
			Func<IEnumerator> process = () => { processed++; return new ArrayList().GetEnumerator(); };
			DialogController.OnCloseStart close = () => closed++;
			// point 50 is the AP one restore adds and orb 5 is its price. The process and close
			// callbacks count how often the dialog calls them.
			ServiceTests.Run(Global.SceneManager.ShowAndWaitDialog(SceneManager.Prefabs.OrbConfirmDialog, ControllerRequest.Create(new object[]
				{ "process", process, "close", close, "point", 50, "orb", 5, "name", "AP" })));
			dialog = (ShopConfirmDialogController)Global.SceneManager.FindDialog(SceneManager.Prefabs.OrbConfirmDialog);

			// 80 AP are missing, so filling up is offered at one orb an AP.
			Assert.True((SceneManagerTests.Field<UIButton>(dialog, "allButton")).gameObject.activeSelf);
			Assert.Equal("80", (SceneManagerTests.Field<TextView>(dialog, "allOrb")).text);
			// 100 is the AP after filling up: the 20 held plus the 80 missing.
			Assert.Equal("100", (SceneManagerTests.Field<TextView>(dialog, "quantity")).text);

			// Queued for the user reload that follows the restore, so OwnUser ends with 95 orbs.
			ReplyUser(95);
			ServiceTests.Run(dialog.OnClickBuyButton());
			ServiceTests.Until(() => !dialog.gameObject.activeSelf);

			// The restore posts the point as ap=50, then the user is reloaded.
			Assert.Equal(new[] { "POST /shop/restore ap=50", "GET /user/get" }, Requests.GetRange(Requests.Count - 2, 2).ToArray());
			Assert.Equal(95, Global.UserService.OwnUser.orb);
			Assert.Equal(1, processed);
			Assert.Equal(1, closed);
		}

		[Fact]
		public void PremiumPackageIsBoughtForOrbsAndAShortBalanceOffersTheOrbTab()
		{
			ReplyShopList();
			DialogPrefab<OfferwallBuyConfirmDialog>(SceneManager.Prefabs.OfferwallBuyConfirmDialog);
			DialogPrefab<ShopMiniAlertDialog>(SceneManager.Prefabs.ShopMiniAlertDialog);
			DialogPrefab<ConfirmDialogController>(SceneManager.Prefabs.ConfirmDialog);
			services.Reply("/shop/premiumbuy", @"{""status"":""success""}");
			// The balance splits the 70 orbs into 40 paid and 30 free; PaidOrbs takes the paid
			// part.
			services.Reply("/user/orbbalance", @"{""paid"":40,""free"":30}");
			var shop = OpenShop("showPremium", true);

			// Row 1 is Pack, because the direct row is row 0. SendMessage calls OnClick on the
			// row.
			Rows(shop.premiumTab)[1].SendMessage("OnClick");
			ServiceTests.Until(() => !Global.SceneManager.dialogLoading);
			var buy = shop.premiumBuyDialog;
			Assert.Equal("Pack", (SceneManagerTests.Field<TextView>(buy, "name")).text);
			// The package's lupi and its orbs.
			Assert.Equal(2, (SceneManagerTests.Field<ScrollView>(buy, "package")).grid.childCount);

			buy.OnClickBuyConfirmButton();
			ServiceTests.Until(() => Global.SceneManager.DialogIsActive(SceneManager.Prefabs.OfferwallBuyConfirmDialog) && !Global.SceneManager.dialogLoading);
			// Queued before OK, so the reload after the buy reports 70 orbs: 100 minus Pack's 30.
			ReplyUser(70);
			((OfferwallBuyConfirmDialog)Global.SceneManager.FindDialog(SceneManager.Prefabs.OfferwallBuyConfirmDialog)).OnClickOkButton();
			ServiceTests.Until(() => Global.SceneManager.DialogIsActive(SceneManager.Prefabs.ShopMiniAlertDialog) && !buy.gameObject.activeSelf);

			Assert.Contains("POST /shop/premiumbuy id=p1&count=1", Requests);
			Assert.Equal(70, Global.UserService.OwnUser.orb);
			Assert.Equal(40, Global.UserService.PaidOrbs);
			var success = (ShopMiniAlertDialog)Global.SceneManager.FindDialog(SceneManager.Prefabs.ShopMiniAlertDialog);
			Assert.Equal("Bought Pack", success.title.text);
			success.OnClickYesButton();
			ServiceTests.Until(() => !success.gameObject.activeSelf);

			// 500 orbs asked, 70 held: no buy, the confirm offers the orb tab.
			ServiceTests.Until(() => Rows(shop.premiumTab).Count > 0 && !Global.SceneManager.dialogLoading);
			// Row 2 is Dear, which costs 500 orbs.
			Rows(shop.premiumTab)[2].SendMessage("OnClick");
			ServiceTests.Until(() => buy.gameObject.activeSelf && !Global.SceneManager.dialogLoading);
			var stack = ConfirmDialogManager.Instance.controllerStack;
			// Counting starts from the current stack size, so the failure confirm's request is
			// found at stack[shown].
			int shown = stack.Count;
			buy.OnClickBuyButton();
			ServiceTests.Until(() => stack.Count > shown);
			Assert.Equal("ShopDialogFailedTitle", stack[shown].Get<string>("TitleText"));
			ServiceTests.Until(() => Global.SceneManager.DialogIsActive(SceneManager.Prefabs.ConfirmDialog) && !Global.SceneManager.dialogLoading);
			((ConfirmDialogController)Global.SceneManager.FindDialog(SceneManager.Prefabs.ConfirmDialog)).OnClickYesButton();
			// Yes on the failure confirm switches the shop to the orb tab and closes the buy
			// dialog, and no buy for p4 is posted.
			ServiceTests.Until(() => Global.SceneManager.GetCurrentTab(shop) == shop.orbTab && !buy.gameObject.activeSelf && !Global.SceneManager.tabLoading);
			Assert.DoesNotContain("POST /shop/premiumbuy id=p4&count=1", Requests);
		}

		[Fact]
		public void TooFewOrbsOfferTheShopRestoreNothingAndLeaveTheConfirmUsable()
		{
			DialogPrefab<ShopConfirmDialogController>(SceneManager.Prefabs.OrbConfirmDialog);
			DialogPrefab<ConfirmDialogController>(SceneManager.Prefabs.ConfirmDialog);
			// Each restore here costs 60 orbs for 50 AP, and the callback does nothing.
			Func<IEnumerator> process = () => new ArrayList().GetEnumerator();
			ServiceTests.Run(Global.SceneManager.ShowAndWaitDialog(SceneManager.Prefabs.OrbConfirmDialog, ControllerRequest.Create(new object[]
				{ "process", process, "point", 50, "orb", 60, "name", "AP" })));
			var dialog = (ShopConfirmDialogController)Global.SceneManager.FindDialog(SceneManager.Prefabs.OrbConfirmDialog);
			var stack = ConfirmDialogManager.Instance.controllerStack;

			// 50 orbs for a 60-orb restore: the failure confirm, declined, leaves the dialog open and its buttons on.
			Global.UserService.OwnUser.orb = 50;
			DeclineFailure(stack, dialog.OnClickBuyButton());
			Assert.True(dialog.closeDialogButton.buttonEnabled);
			Assert.True(dialog.gameObject.activeSelf);

			// 70 orbs pay one restore but not the 80 that fill the AP up.
			Global.UserService.OwnUser.orb = 70;
			DeclineFailure(stack, dialog.OnClickAllButton());
			// Neither refused click reached the server.
			Assert.DoesNotContain(Requests, request => request.StartsWith("POST /shop/restore"));
		}

		static void DeclineFailure(List<ControllerRequest> stack, IEnumerator click)
		{
			// Waits until the click pushes one more confirm request and the confirm dialog is up,
			// checks that it is the failure confirm, and presses No. It then waits for the stack
			// to shrink back, so the next call starts from the same count.
			int shown = stack.Count;
			CoroutineWrapper.BeginCoroutine(click);
			ServiceTests.Until(() => stack.Count > shown && Global.SceneManager.DialogIsActive(SceneManager.Prefabs.ConfirmDialog) && !Global.SceneManager.dialogLoading);
			Assert.Equal("ShopDialogFailedTitle", stack[shown].Get<string>("TitleText"));
			((ConfirmDialogController)Global.SceneManager.FindDialog(SceneManager.Prefabs.ConfirmDialog)).OnClickNoButton();
			ServiceTests.Until(() => stack.Count == shown);
		}

		// Opens the shop on its premium tab and buys the direct package through its confirm.
		void BuyDirectPackage()
		{
			ReplyShopList();
			DialogPrefab<OfferwallBuyConfirmDialog>(SceneManager.Prefabs.OfferwallBuyConfirmDialog);
			DialogPrefab<ShopMiniAlertDialog>(SceneManager.Prefabs.ShopMiniAlertDialog);
			var shop = OpenShop("showPremium", true);

			// Row 0 is the direct package d1.
			Rows(shop.premiumTab)[0].SendMessage("OnClick");
			ServiceTests.Until(() => !Global.SceneManager.dialogLoading);
			shop.premiumBuyDialog.OnClickBuyConfirmButton();
			ServiceTests.Until(() => Global.SceneManager.DialogIsActive(SceneManager.Prefabs.OfferwallBuyConfirmDialog) && !Global.SceneManager.dialogLoading);
			((OfferwallBuyConfirmDialog)Global.SceneManager.FindDialog(SceneManager.Prefabs.OfferwallBuyConfirmDialog)).OnClickOkButton();
		}

		[Fact]
		public void DirectPackageEndsUnpaidAndGrantsNothing()
		{
			BuyDirectPackage();
			// The store's wait runs out without an answer.
			PlayerLoop.Run(400);

			// The purchase counts as done even without an answer. Nothing is posted, no success
			// alert opens, and the orbs stay at the 100 loaded by the constructor.
			Assert.True(Purchase.isDone);
			Assert.DoesNotContain(Requests, request => request.StartsWith("POST"));
			Assert.False(Global.SceneManager.DialogIsActive(SceneManager.Prefabs.ShopMiniAlertDialog));
			Assert.Equal(100, Global.UserService.OwnUser.orb);
		}

		[Fact]
		public void DirectPackageTheStoreConfirmsIsToldToTheServer()
		{
			services.Reply("/shop/directbuy", "{}");
			// With a PurchaseHandler object present before the buy, the test waits until the
			// client posts d1 to /shop/directbuy.
			new GameObject("PurchaseHandler").AddComponent<Sollevik.PurchaseHandler>();
			BuyDirectPackage();
			ServiceTests.Until(() => Requests.Contains("POST /shop/directbuy id=d1"));
		}

		[Fact]
		public void ApComesBackOneEveryRecoveryTimeUpToItsMaximum()
		{
			var now = DateTime.Now;
			var user = new App.Model.User { ap = 20, ap_max = 100, ap_date = now.AddSeconds(-1000) };
			// 1000 seconds after ap_date give 3 AP, so whole AP are counted and the recovery time
			// lies between 250 and about 333 seconds.
			Assert.Equal(23, user.GetCurrentAp(now));
			user.ap_date = now.AddDays(-1);
			// A day recovers more than the 80 missing AP, so the result stops at ap_max 100.
			Assert.Equal(100, user.GetCurrentAp(now));
			// AP over the maximum (a restore beyond it) stays until spent.
			user.ap = 120;
			Assert.Equal(120, user.GetCurrentAp(now));
		}

		[Fact]
		public void SkillIsLearnedThroughTheConfirmDialog()
		{
			// This dialog is built directly under the scene rather than from a registered prefab;
			// LoadAndWaitDialog loads that instance.
			var dialog = SceneManagerTests.Child(scene, "SkillLearnConfirmDialog").AddComponent<SkillLearnConfirmDialog>();
			var button = SceneManagerTests.Child(dialog.gameObject, "button");
			// The animation starts disabled, so the check after loading shows that the dialog
			// enabled it for a learnable node.
			button.AddComponent<UIButtonAnimation>().enabled = false;
			// button and buttonText are not reachable from outside, so they are set by reflection
			// before Dialog runs. Wire keeps them because it fills only null fields.
			typeof(SkillLearnConfirmDialog).GetField("button", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, button.AddComponent<ButtonBase>());
			typeof(SkillLearnConfirmDialog).GetField("buttonText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, SceneManagerTests.Child(button, "label").AddComponent<TextView>());
			Dialog(dialog);
			SkillTree learned = null;
			// Records the node it is given and returns an empty enumerator, so the dialog has
			// nothing to wait on.
			dialog.onSkillLearn = tree => { learned = tree; return new ArrayList().GetEnumerator(); };
			var node = new SkillTree { skill_id = 10, job_id = 1, node_id = 4, point = 3 };
			// Marks node 4 of job 1 as read; after learning, the test expects the flag to be
			// false.
			Sy.SyPlayerPrefs.SetBool("SkillRead_1_4", true);

			ServiceTests.Run(Global.SceneManager.LoadAndWaitDialog(dialog, ControllerRequest.Create(new object[] { "tree", node, "enable", SkillTree.Enable.can, "jobId", 1 })));
			Assert.Equal("Attack", (SceneManagerTests.Field<TextView>(dialog, "name")).text);
			// sp shows the node's point cost of 3.
			Assert.Equal("3", (SceneManagerTests.Field<TextView>(dialog, "sp")).text);
			Assert.Equal("SkillLearn", (SceneManagerTests.Field<TextView>(dialog, "buttonText")).text);
			Assert.True(button.GetComponent<ButtonBase>().buttonEnabled);
			Assert.True(button.GetComponent<UIButtonAnimation>().enabled);

			services.Reply("/skill/learn", "{}");
			ServiceTests.Run(dialog.OnClickLearnButton());
			ServiceTests.Until(() => learned != null && !dialog.gameObject.activeSelf);

			// Learning posts the skill and job ids, then reloads the user.
			Assert.Equal(new[] { "POST /skill/learn skill_id=10&job_id=1", "GET /user/get" }, Requests.GetRange(Requests.Count - 2, 2).ToArray());
			Assert.Same(node, learned);
			// With a default of true, reading false shows the flag was stored as false rather than
			// removed.
			Assert.False(Sy.SyPlayerPrefs.GetBool("SkillRead_1_4", true));
		}
	}
}
