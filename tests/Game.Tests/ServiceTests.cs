using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using App.Model.Shop;
using App.Service;
using App.Util;
using BriveRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The game services against the game-server stand-in, started on a free loopback port with JSON the test writes;
	// the URL table's entry in use points at it.
	[Collection("PlayerLoop")]
	public class ServiceTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));
		internal readonly GameServer server;
		readonly StringWriter log = new StringWriter();
		readonly TextWriter stdout = Console.Out;

		public ServiceTests()
		{
			PlayerLoop.Reset();
			server = Serve(folder);
			Console.SetOut(log);
		}

		// Starts the game-server stand-in on a free loopback port and points the URL table's entry in use at it.
		internal static GameServer Serve(string folder)
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			var server = new GameServer(folder, port);
			MainSystem.createInstance();
			MainSystemCore.Instance.httpURL = new[] { "http://127.0.0.1:" + port };
			MainSystemCore.Instance.usedNumber = 0;
			// GET replies kept by other tests go.
			((System.Collections.IDictionary)typeof(HttpClient).GetField("cache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
			return server;
		}

		public void Dispose()
		{
			Console.SetOut(stdout);
			server.Dispose();
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		internal void Reply(string path, string json)
		{
			Reply(folder, path.Trim('/') + ".json", System.Text.Encoding.UTF8.GetBytes(json));
		}

		internal static void Reply(string folder, string file, byte[] content)
		{
			file = Path.Combine(folder, file);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, content);
		}

		// Runs a service call as the game does, through the player loop, until it ends.
		internal static void Run(IEnumerator call)
		{
			bool done = false;
			CoroutineWrapper.BeginCoroutine(Then(call, () => done = true));
			Until(() => done);
		}

		// Steps the player loop, giving the server time to answer, until the condition holds.
		internal static void Until(Func<bool> done)
		{
			for (int i = 0; i < 2000 && !done(); i++)
			{
				Thread.Sleep(5);
				PlayerLoop.Step();
			}
			Assert.True(done(), "the call did not end");
		}

		static IEnumerator Then(IEnumerator call, Action done)
		{
			yield return call;
			done();
		}

		[Fact]
		public void ShopListMergesDirectItemsIntoThePremiumList()
		{
			Reply("/shop/list", @"{""item_list"":[{""id"":""i1"",""payment_type"":""lupi""}],
				""premium_list"":[{""id"":""p1"",""price"":100,""remain_count"":1}],
				""direct_list"":[{""id"":""d1"",""remain_count"":2},{""id"":""d2"",""remain_count"":0},{""id"":""d3"",""remain_count"":5}],
				""ticker_list"":[{""type"":""sale"",""ticker_text"":""50% off"",""start_date"":""2026-12-01T00:00:00"",""end_date"":""2026-12-31T00:00:00""}]}");
			var shop = new ShopService();

			Run(shop.RequestItems());

			Assert.Equal(new[] { "d3", "d1", "p1", "d2" }, shop.premiumList.ConvertAll(i => i.id).ToArray());
			Assert.IsType<ShopDirectItem>(shop.premiumList[0]);
			Assert.Equal(ShopItem.PaymentType.lupi, shop.Items[0].payment_type);
			Assert.Equal("50% off", shop.Tickers[0].ticker_text);
			Assert.Contains("GET /shop/list", server.Requests);
		}

		[Fact]
		public void BuyStatusIsReadBackAndOnlySuccessIsTracked()
		{
			var shop = new ShopService();
			var item = new ShopPremiumItem { id = "p7" };
			Reply("/shop/premiumbuy", @"{""status"":""success"",""content"":{""type"":""item"",""id"":3,""quantity"":2}}");
			Run(shop.PremiumBuyItem(item, 2));
			Assert.Equal(ShopService.ShopItemStatusType.success, shop.responsePremium.status);
			Assert.Equal(2, shop.responsePremium.content.quantity);
			Assert.Contains("POST /shop/premiumbuy id=p7&count=2", server.Requests);
			Assert.Contains("GrowthPush.TrackEvent PurchasePremium_p7=2", log.ToString());

			Reply("/shop/buy", @"{""result"":{""status"":""lack""}}");
			Run(shop.PurchaseItem(new ShopItem { id = "i9" }));
			Assert.Equal("lack", shop.responseBuy.result["status"]);
			Assert.DoesNotContain("PurchaseItem_i9", log.ToString());

			// A path the server lacks gives an empty result, not a crash.
			Run(shop.GuildBuyItem(new ShopGuildItem { id = "g1" }));
			Assert.Null(shop.responseGuild.content);
			Assert.Contains("[Api Error] /shop/guildbuy", log.ToString());
		}

		[Fact]
		public void SkillLearnSendsTheFieldsAndKeepsTheReply()
		{
			Reply("/skill/learn", @"{""current_index"":""2"",""slots"":[[""11"",""12""]]}");
			var skills = new SkillService();

			Run(skills.RequestLearn(new Dictionary<string, string> { { "skill_id", "12" }, { "job_id", "3" } }));

			Assert.Equal("2", skills.Response.current_index);
			Assert.Equal("12", skills.Response.slots[0][1]);
			Assert.Contains("POST /skill/learn skill_id=12&job_id=3", server.Requests);
		}

		const string OwnUser = @"{""user"":{""uid"":41,""cid"":7,""job_id"":2,""avatar"":{""gender"":1},
			""privacy_data"":{""slot_num"":3,""total_payment"":1000,""pay_orb"":200},
			""status"":{""jobs"":[{""ji"":2,""jl"":12},{""ji"":5,""jl"":3}]}},
			""quest_id"":9,""room_id"":""r1"",""guild"":{""id"":4,""leader_cid"":1,""sub_leader_cids"":[7]}}";

		[Fact]
		public void OwnUserIsLoadedAndKeptWhenTheReplyLacksIt()
		{
			App.AppInitialize.InitializeFields();
			var users = App.Global.UserService;
			Reply("/user/get", OwnUser);
			Run(users.RequestOwnUser(false));
			Assert.Equal(41, users.OwnUser.uid);
			Assert.Equal(9, users.questId);
			Assert.False(users.OwnUser.privacyData.addCommandSlot);

			Reply("/user/get", OwnUser.Replace(@"""slot_num"":3", @"""slot_num"":4"));
			Run(users.RequestOwnUser(false));
			Assert.True(users.OwnUser.privacyData.addCommandSlot);

			var before = users.OwnUser;
			Reply("/user/get", @"{""quest_id"":10}");
			Run(users.RequestOwnUser(false));
			Assert.Same(before, users.OwnUser);
			Assert.Equal(9, users.questId);
		}

		[Fact]
		public void OrbBalanceAndPushTagsForTheUser()
		{
			App.AppInitialize.InitializeFields();
			var users = App.Global.UserService;
			Reply("/user/get", OwnUser);
			Reply("/user/orbbalance", @"{""paid"":30,""free"":12}");
			Run(users.RequestOwnUser(false));
			Run(users.RequestOrbBalance());
			users.SetFixedPushTags();
			users.SetPushTags();

			Assert.Equal(30, users.PaidOrbs);
			Assert.Equal(12, users.FreeOrbs);
			var sent = log.ToString();
			foreach (var tag in new[] { "UID=41", "AvatarGender=1", "LTV=1000", "TotalPayment=1200", "CurrentJob=2", "JobLevel_2=12", "JobLevel_5=3", "GuildPosition=SubLeader" })
				Assert.Contains("GrowthPush.SetTag " + tag, sent);
		}

		[Fact]
		public void ResetUserRefreshesTheUserArtifactsAndSkills()
		{
			App.AppInitialize.InitializeFields();
			Reply("/user/get", OwnUser);
			Run(App.Global.UserService.ResetUser());
			Assert.Equal(new[] { "POST /user/reset data=1", "GET /user/get", "GET /artifact/list", "GET /skill/list" }, server.Requests.ToArray());
			Assert.Equal(41, App.Global.UserService.OwnUser.uid);
		}

		[Fact]
		public void ServerTimeFollowsTheRepliesDate()
		{
			Run(new SnsService().RequestSharelist());
			// The reply's Date holds whole seconds: the server's clock reads up to a second behind the local one.
			Assert.InRange(DateTime.Now - HttpClient.ServerTimeNow, TimeSpan.FromTicks(1), TimeSpan.FromSeconds(2));
		}

		[Fact]
		public void OtherServicesReachTheirPaths()
		{
			Reply("/sns/sharelist", @"{""sns_list"":[{},{}]}");
			Reply("/artifact/dying", @"{""items"":[{}]}");
			Reply("/treasurebox/list", @"{""chest"":[{}],""salary"":[]}");
			Reply("/treasurebox/receive", @"{""type"":""chest"",""result"":[{""id"":5,""quantity"":1}]}");
			Reply("/tutorial/reward", @"{""rewards"":{}}");
			Reply("/update/list", @"{""apis"":[{},{},{}]}");
			var sns = new SnsService();
			var stain = new StainService();
			var boxes = new TreasureboxService();
			var tutorial = new TutorialService();
			var update = new UpdateService();

			Run(sns.RequestSharelist());
			Run(stain.RequestArtifactdying(new List<StainService.DyingParam>(), true));
			Run(boxes.RequestTreasureboxList());
			Run(boxes.RequestTreasureboxReceive("chest", 4));
			Run(tutorial.RequestReward(new[] { 3, 5 }));
			Run(update.RequestUpdateList(7));

			Assert.Equal(2, sns.snsList.Length);
			Assert.Single(stain.responseItemList.items);
			Assert.Single(boxes.chestList);
			Assert.Equal(5, boxes.chestReceive.result[0].id);
			Assert.NotNull(tutorial.rewards);
			Assert.Equal(3, update.updateMasterPaths.Length);
			Assert.Contains("POST /artifact/dying type=orb&dyings=[]", server.Requests);
			Assert.Contains("POST /tutorial/reward progress_id=3,5", server.Requests);
			Assert.Contains("GET /update/list?master_api_version=7", server.Requests);
		}
	}
}
