/*
 * Tests each job of the platform SDK by calling the services that Service.GetService<T>() hands
 * out and checking which callbacks fire, and how often. Most calls answer before they return, so
 * assertions follow them directly. Community open and a purchase made with no handler present wait
 * for a later Close or ResumePendingList. Application.dataPath is shared state: the constructor
 * and Dispose point it at the game's Assets folder, and MockRates points it at a temporary folder
 * holding mock rates. Handler components are built as GameObjects and fed JSON replies directly,
 * and they report through static events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sollevik;
using Xunit;
using GameObject = UnityEngine.GameObject;
using PlayerLoop = UnityEngine.PlayerLoop;

namespace Game.Tests
{
	/// <summary>
	/// Every class tagged with this collection runs one after another and never alongside other
	/// collections, because all of them reset the static PlayerLoop and set Application.dataPath.
	/// </summary>
	[CollectionDefinition("PlayerLoop", DisableParallelization = true)]
	public class PlayerLoopCollection { }

	// Each job of the platform SDK as a caller reaches it: Service.GetService<T>() hands out the mock services.
	[Collection("PlayerLoop")]
	public class SdkTests : IDisposable
	{
		/// <summary>
		/// Found once, when the type is first used; MessageTests also points Application.dataPath
		/// here.
		/// </summary>
		internal static readonly string Assets = FindAssets();
		/// <summary>
		/// A new name for each test instance, since xUnit builds one instance per test; the folder
		/// exists only once MockRates has created it.
		/// </summary>
		readonly string temp = Path.Combine(Path.GetTempPath(), "sdk-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Runs before every test, so each one starts from an empty player loop with the game's
		/// Assets as its data folder.
		/// </summary>
		public SdkTests()
		{
			PlayerLoop.Reset();
			UnityEngine.Application.dataPath = Assets;
		}

		/// <summary>
		/// Puts dataPath back, since MockRates may have pointed it at the temporary folder. The
		/// folder is deleted only when a test created it.
		/// </summary>
		public void Dispose()
		{
			UnityEngine.Application.dataPath = Assets;
			if (Directory.Exists(temp))
				Directory.Delete(temp, true);
		}

		/// <summary>
		/// Walks up from the test binary's directory, one parent at a time, until it finds a folder
		/// holding 001_Sollevik, and returns that folder's Assets path.
		/// </summary>
		static string FindAssets()
		{
			var dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!Directory.Exists(Path.Combine(dir.FullName, "001_Sollevik")))
				dir = dir.Parent;
			return Path.Combine(dir.FullName, "001_Sollevik", "Assets");
		}

		/// <summary>
		/// Shorthand for the service lookup, so each test names only the interface it needs.
		/// </summary>
		static T S<T>() { return Service.GetService<T>(); }

		// Runs one call and returns what its onSuccess got, failing unless onSuccess alone fired, once.
		static T One<T>(Action<Action<T>, Action<Error>> call)
		{
			// Each onSuccess value is added here; any onError fails the test at once with the
			// error's code. Assert.Single then fails on zero or several successes and returns the
			// lone value. A success that arrives only after the call returns counts as none.
			var results = new List<T>();
			call(results.Add, e => Assert.Fail("onError " + e.Code));
			return Assert.Single(results);
		}

		// A sollevik-mock with the given rates, in a data folder of its own.
		void MockRates(string json)
		{
			// Writes the JSON as Resources/sollevik-mock.json and repoints dataPath, so service
			// calls made afterwards in the test read these rates.
			Directory.CreateDirectory(Path.Combine(temp, "Resources"));
			File.WriteAllText(Path.Combine(temp, "Resources", "sollevik-mock.json"), json);
			UnityEngine.Application.dataPath = temp;
		}

		[Fact]
		public void DeleteUserSucceeds()
		{
			int done = 0;
			// DeleteUser's success callback takes no value, so it is counted by hand instead of
			// through One.
			S<IAdminService>().DeleteUser(() => done++, e => Assert.Fail("onError"));
			Assert.Equal(1, done);
		}

		[Fact]
		public void AgeVerificationGivesBothAnswersAndRegisters()
		{
			int verified = 0, notVerified = 0;
			// Verify ends in either onVerified with a non-null value or onNotVerified. The test
			// asks for both kinds within 100 calls, so it relies on the mock picking between them.
			for (int i = 0; i < 100; i++)
				S<IAgeVerificationService>().Verify(v => { Assert.NotNull(v); verified++; }, () => notVerified++, e => Assert.Fail("onError"));
			Assert.Equal(100, verified + notVerified);
			Assert.True(verified > 0 && notVerified > 0);
			Assert.NotNull(One<AgeVerification>((ok, err) => S<IAgeVerificationService>().Register("200001", ok, err)));
		}

		[Fact]
		public void AgreementsAreGotAndShown()
		{
			var agreements = S<IAgreementService>();
			// A method group fits One directly when its parameters are exactly (onSuccess,
			// onError); calls that need more arguments are wrapped in lambdas instead.
			Assert.NotEmpty(One<Agreement>(agreements.GetUsePolicy).Type);
			Assert.NotNull(One<Agreement>(agreements.GetTradeLaw));
			Assert.NotNull(One<Agreement>(agreements.GetPrivacyPolicy));
			Assert.NotNull(One<Agreement>(agreements.GetCurrency));
			Assert.NotNull(One<Model>(agreements.ShowUsePolicy));
			Assert.NotNull(One<Model>(agreements.ShowTradeLaw));
			Assert.NotNull(One<Model>(agreements.ShowPrivacyPolicy));
			Assert.NotNull(One<Model>(agreements.ShowCurrency));
		}

		[Fact]
		public void AppProfilesAreGotListedAndUpdated()
		{
			var profiles = S<IAppProfilesService>();
			Assert.NotEmpty(One<AppProfile>((ok, err) => profiles.Get("guid", "app", ok, err)).Nickname);
			Assert.NotEmpty(One<ModelList<AppProfile>>((ok, err) => profiles.GetList(new[] { "a", "b" }, "app", ok, err)).List);
			Assert.NotNull(One<AppProfile>((ok, err) => profiles.Update("1", "nick", "", "", "", new List<Sollevik.AppProfileModel.Param>(), ok, err)));
		}

		[Fact]
		public void EverySignInGivesASession()
		{
			var auth = S<IAuthorizationService>();
			// Each sign-in is wrapped into the (ok, err) shape One expects, and onCancel fails the
			// test. Both AuthorizeWithCode overloads are covered.
			var calls = new List<Action<Action<Session>, Action<Error>>>
			{
				(ok, err) => auth.AuthorizeWithDevice("ja", ok, () => Assert.Fail("onCancel"), err),
				(ok, err) => auth.AuthorizeWithAccount("ja", ok, () => Assert.Fail("onCancel"), err),
				(ok, err) => auth.AuthorizeWithCode("code", "pw", "ja", ok, () => Assert.Fail("onCancel"), err),
				(ok, err) => auth.AuthorizeWithCode("code", "pw", true, "ja", ok, () => Assert.Fail("onCancel"), err),
				(ok, err) => auth.Reset("token", ok, () => Assert.Fail("onCancel"), err),
				(ok, err) => auth.LoginByFacebook("ja", ok, () => Assert.Fail("onCancel"), err),
				(ok, err) => auth.LoginByTwitter("ja", ok, () => Assert.Fail("onCancel"), err),
				(ok, err) => auth.LoginByMailAddress("ja", ok, () => Assert.Fail("onCancel"), err),
			};
			// Every sign-in must succeed exactly once with a non-empty SessionId.
			foreach (var call in calls)
				Assert.NotEmpty(One(call).SessionId);
		}

		[Fact]
		public void AccountSettingSucceeds()
		{
			int done = 0;
			S<IAuthorizationService>().AccountSetting(() => done++, () => Assert.Fail("onCancel"), e => Assert.Fail("onError"));
			Assert.Equal(1, done);
		}

		[Fact]
		public void CommunityClosingAnswersTheOpen()
		{
			var closed = new List<Model>();
			// Open does not answer when it is called: the list stays empty until Close, which then
			// calls Open's onSuccess once.
			S<ICommunityService>().Open(closed.Add, e => Assert.Fail("onError"));
			Assert.Empty(closed);
			S<ICommunityService>().Close();
			Assert.Single(closed);
		}

		[Fact]
		public void FriendsAreAddedGotRemovedAndListed()
		{
			var friends = S<IFriendService>();
			Assert.NotNull(One<Friend>((ok, err) => friends.Add("f1", ok, err)));
			Assert.NotNull(One<Friend>((ok, err) => friends.Get("f1", ok, err)));
			Assert.NotNull(One<Delete>((ok, err) => friends.Remove("f1", ok, err)));
			var list = One<ModelList<Friend>>((ok, err) => friends.GetList("me", 10, 0, "", ok, err)).List;
			Assert.NotEmpty(list);
			Assert.All(list, f => Assert.NotNull(f));
		}

		[Fact]
		public void TransferCodesAreCreatedAndUpdated()
		{
			Assert.NotNull(One<InheritCode>((ok, err) => S<IInheritCodeService>().CreateWithPassword("pw", ok, err)));
			Assert.NotNull(One<InheritCode>((ok, err) => S<IInheritCodeService>().UpdatePassword("code", "pw", ok, err)));
		}

		[Fact]
		public void ProductListReachesTheSubscriberThroughAHandlerObject()
		{
			// The product list reaches onSuccess by way of a PurchaseHandler object, so one is
			// created before the call.
			new GameObject("PurchaseHandler").AddComponent<PurchaseHandler>();
			var products = One<ModelList<Product>>(S<IPurchaseService>().GetProductList).List;
			Assert.NotEmpty(products);
			Assert.All(products, p => Assert.NotEmpty(p.ProductId));
			Assert.NotEmpty(One<ModelList<Product>>(S<IPurchaseService>().GetAllProductList).List);
		}

		[Fact]
		public void APurchaseAnsweredByAHandlerIsUnpaid()
		{
			new GameObject("PurchaseHandler").AddComponent<PurchaseHandler>();
			Assert.Equal(0, One<CurrencyInfo>((ok, err) => S<IPurchaseService>().Create("orb_100", ok, err)).Payment.PaidQuantity);
		}

		[Fact]
		public void ResumingPendingPurchasesAnswersTheWaitingOne()
		{
			var bought = new List<CurrencyInfo>();
			// With no PurchaseHandler yet, Create leaves its onSuccess waiting. Once a handler
			// exists, ResumePendingList answers that waiting purchase exactly once.
			S<IPurchaseService>().Create("orb_100", bought.Add, e => Assert.Fail("onError"));
			Assert.Empty(bought);
			new GameObject("PurchaseHandler").AddComponent<PurchaseHandler>();
			S<IPurchaseService>().ResumePendingList();
			Assert.Single(bought);
		}

		[Fact]
		public void AnUnreadablePurchaseReplyFails()
		{
			var handler = new GameObject("PurchaseHandler").AddComponent<PurchaseHandler>();
			var errors = new List<Error>();
			// These are static events, so subscribing needs no instance. The JSON stops after
			// "payment", so didCreateEvent must not fire and didFailEvent gets one error carrying
			// the ParserFailed code.
			PurchaseHandler.didCreateEvent += info => Assert.Fail("paid");
			PurchaseHandler.didFailEvent += errors.Add;
			handler.DidCreate("{\"payment\": ");
			Assert.Equal((int)HttpStatusCode.ParserFailed, Assert.Single(errors).Code);
		}

		[Fact]
		public void PushRegistrationGivesAToken()
		{
			// The last two arguments are empty handlers; only the registration result is checked,
			// and it must hold a non-empty token.
			Assert.NotEmpty(One<PushToken>((ok, err) => S<IPushService>().Register(RemoteNotificationTypes.Alert | RemoteNotificationTypes.Sound, ok, err, (s, h) => { }, (s, h) => { })).Token);
		}

		[Fact]
		public void RmsChannelsAreJoinedLeftAndEventsRegistered()
		{
			var rms = S<IRmsService>();
			Assert.NotNull(One<RmsResult>((ok, err) => rms.JoinTo("ch", ok, err)));
			Assert.NotNull(One<RmsResult>((ok, err) => rms.LeaveFrom("ch", ok, err)));
			Assert.NotNull(One<RmsResult>((ok, err) => rms.RegisterEvent("ch", "ev", ok, err, h => { })));

			// As the native side answers: a join answered while a leave waits still lets the leave's failure through.
			var handler = new GameObject("RmsHandler").AddComponent<RmsHandler>();
			var errors = new List<Error>();
			RmsHandler.didJoinToEvent += r => { };
			RmsHandler.didLeaveFromEvent += r => Assert.Fail("left");
			RmsHandler.didFailEvent += errors.Add;
			// A join with result true goes to didJoinToEvent. The following leave with result
			// false must go to didFailEvent and not to didLeaveFromEvent.
			handler.DidJoinTo("{\"result\":true}");
			handler.DidLeaveFrom("{\"result\":false}");
			Assert.Single(errors);
		}

		[Fact]
		public void SnsAccountsAreListedConnectedReadAndPostedTo()
		{
			var sns = S<ISnsService>();
			Assert.NotEmpty(One<ModelList<UserSNS>>(sns.ConnectedProviders).List);
			Assert.NotNull(One<Model>(sns.ConnectToFacebook));
			Assert.NotNull(One<Model>(sns.ConnectToTwitter));
			Assert.NotNull(One<Delete>(sns.DisconnectFacebook));
			Assert.NotNull(One<Delete>(sns.DisconnectTwitter));
			Assert.NotNull(One<UserSNS>(sns.GetFacebookInfo));
			Assert.NotNull(One<UserSNS>(sns.GetTwitterInfo));
			Assert.NotNull(One<Model>((ok, err) => sns.PostToFacebook("hi", ok, err)));
			Assert.NotNull(One<Model>((ok, err) => sns.PostToTwitter("hi", ok, err)));
			Assert.NotNull(One<Model>((ok, err) => sns.PostToFacebook(new PostFacebook { message = "hi" }, ok, err)));
			Assert.NotNull(One<Model>((ok, err) => sns.PostToTwitter(new PostTwitter { status = "hi" }, ok, err)));
		}

		[Fact]
		public void SnsHandlerFiresOnceWithTheCredentialTokens()
		{
			var handler = new GameObject("SnsHandler").AddComponent<SnsHandler>();
			var got = new List<UserSNS>();
			SnsHandler.didGetFacebookInfoEvent += got.Add;
			var json = "{\"credential\": {\"tokens\": {\"token\": \"t1\", \"secret\": \"s1\"}}}";
			// The same reply is fed in twice but must raise the event only once; the credential's
			// token and secret are read from its nested tokens object.
			handler.DidGetFacebookInfo(json);
			handler.DidGetFacebookInfo(json);
			var credential = Assert.Single(got).CredentialsObj;
			Assert.Equal("t1", credential.Token);
			Assert.Equal("s1", credential.Secret);
		}

		[Fact]
		public void TermsStatusIsGotAndAgreed()
		{
			Assert.NotNull(One<Terms>(S<ITermsService>().GetStatus));
			Assert.NotNull(One<Terms>(S<ITermsService>().Agree));
			Assert.NotNull(One<Terms>((ok, err) => S<ITermsService>().Agree(true, true, true, false, ok, err)));
		}

		[Fact]
		public void UsersAreGotAndListed()
		{
			Assert.NotEmpty(One<User>((ok, err) => S<IUserService>().Get("guid", ok, err)).Guid);
			Assert.NotEmpty(One<ModelList<User>>((ok, err) => S<IUserService>().GetList(new[] { "a" }, ok, err)).List);
		}

		[Fact]
		public void WalletGivesBalanceAndUnpaidCurrency()
		{
			Assert.NotNull(One<Balance>(S<IWalletService>().Balance));
			Assert.Equal(0, One<CurrencyInfo>((ok, err) => S<IWalletService>().Deposit("item", ok, err)).Payment.PaidQuantity);
			Assert.Equal(0, One<CurrencyInfo>((ok, err) => S<IWalletService>().Withdraw(10, "name", "order", ok, err)).Payment.PaidQuantity);
		}

		[Fact]
		public void LogOnlyCallsLeaveTheirMark()
		{
			// Log-only calls are checked through console output. The old writer is restored in
			// finally, so a throwing call cannot leave later tests writing into this buffer.
			var output = new StringWriter();
			var console = Console.Out;
			Console.SetOut(output);
			try
			{
				S<ITermsService>().ShowTerms();
				S<IWebViewService>().Open("id", "https://example.com/");
				S<IWebViewService>().Close("id");
				S<IActionLogService>().SetUserId("user");
				S<IActionLogService>().LogBoot();
				S<IActionLogService>().LogTap("a", "b");
				S<IActionLogService>().LogEvent("type", new Dictionary<string, string> { { "k", "v" } });
			}
			finally
			{
				Console.SetOut(console);
			}
			// Each of these five calls must write "#" followed by its own name; the web view calls
			// are checked only for their class name.
			foreach (var mark in new[] { "ShowTerms", "SetUserId", "LogBoot", "LogTap", "LogEvent" })
				Assert.Contains("#" + mark, output.ToString());
			Assert.Contains("WebViewMockService", output.ToString());
		}

		[Fact]
		public void PlatformInfoComesFromTheMockAndSollevikWeb()
		{
			var platform = S<IPlatform>();
			// Init comes before the getters. The session must hold an id, the guid, language and
			// version are checked by length only, and the country and store by exact value.
			platform.Init();
			Assert.NotEmpty(platform.GetSession().SessionId);
			Assert.Equal(8, platform.GetGuid().Length);
			Assert.Equal(2, platform.GetLanguage().Length);
			Assert.Equal(3, platform.GetAppVersion().Length);
			Assert.Equal("jp", platform.GetCountry());
			Assert.Equal("GooglePlay", platform.GetStore());
		}

		[Fact]
		public void PermissionResultsFollowTheAskedPermissions()
		{
			// hasPermission answers once with an array in the order asked. requestPermission calls
			// back once per permission, in that same order, and every one of them must be granted.
			var asked = new[] { Permission.WRITE_EXTERNAL_STORAGE, Permission.READ_PHONE_STATE };
			PermissionRequest[] checkedResults = null;
			S<IPlatform>().hasPermission(asked, r => checkedResults = r);
			Assert.Equal(asked, Array.ConvertAll(checkedResults, r => r.Permission));
			var requested = new List<PermissionRequest>();
			S<IPlatform>().requestPermission(asked, requested.Add);
			Assert.Equal(asked, requested.ConvertAll(r => r.Permission).ToArray());
			Assert.All(requested, r => Assert.True(r.Granted));
		}

		[Fact]
		public void MockErrorRatesMakeOnErrorFire()
		{
			// With applicationErrorRate at 100, the single Add call must skip onSuccess and fail
			// once with the ApplicationError code.
			MockRates("{\"applicationErrorRate\": 100}");
			var errors = new List<Error>();
			S<IFriendService>().Add("f1", f => Assert.Fail("onSuccess"), errors.Add);
			Assert.Equal((int)HttpStatusCode.ApplicationError, Assert.Single(errors).Code);
		}

		[Fact]
		public void UserCancelRateMakesOnCancelFire()
		{
			// With userCancelRate at 100, AuthorizeWithDevice must call onCancel once, and neither
			// onSuccess nor onError.
			MockRates("{\"userCancelRate\": 100}");
			int cancelled = 0;
			S<IAuthorizationService>().AuthorizeWithDevice("ja", s => Assert.Fail("onSuccess"), () => cancelled++, e => Assert.Fail("onError"));
			Assert.Equal(1, cancelled);
		}
	}
}
