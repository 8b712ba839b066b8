/*
 * Wraps the shop endpoints as coroutines. Each method builds a request, yields on the HTTP client
 * until it finishes, then stores the decoded reply in a public field or property for the caller to
 * read after the coroutine ends. RequestItems fills the list properties and merges direct-purchase
 * items into premiumList. The buy methods keep their latest reply in responseBuy, responsePremium
 * or responseGuild, overwriting the previous one, and record a tracking event through
 * GrowthbeatManager when the reply reports success. Callers must run a buy coroutine to completion
 * before reading its result field.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.Shop;
using App.Util;

namespace App.Service
{
	public class ShopService : ServiceBase
	{
		/// <summary>
		/// Shape of the /shop/list reply; direct_list is not kept as its own property but is merged
		/// into premiumList by RequestItems.
		/// </summary>
		public class ResponseList
		{
			public List<ShopItem> lupi_orb_list;
			public List<ShopItem> item_list;
			public List<ShopDirectItem> direct_list;
			public List<ShopPremiumItem> premium_list;
			public List<ShopGuildItem> guild_list;
			public List<ShopTicker> ticker_list;
		}

		public List<ShopGuildItem> guildList { get; set; }

		public List<ShopPremiumItem> premiumList { get; set; }

		public List<ShopItem> Items { get; set; }

		public List<ShopItem> Orbs { get; set; }

		public List<ShopTicker> Tickers { get; set; }

		/// <summary>
		/// PurchaseItem compares the reply's status string to success.ToString(), so these member
		/// names must match the server's status text exactly.
		/// </summary>
		public enum ShopItemStatusType
		{
			success,
			lack,
			over_limit,
			unknown
		}

		public class ResponseBuyResult
		{
			/// <summary>
			/// The default entries mean a freshly constructed result already holds an empty status
			/// and a content object before any reply is decoded into it.
			/// </summary>
			public Dictionary<string, object> result = new Dictionary<string, object>()
			{
				{ "status", string.Empty },
				{ "content" , new BonusContent() },
			};
		}

		public IEnumerator RequestItems()
		{
			var url = "/shop/list";

			var client = new HttpClient<ResponseList>(url);

			yield return client.Execute();

			var result = client.GetResult();
			Orbs = result.lupi_orb_list;
			Items = result.item_list;
			premiumList = result.premium_list;
			guildList = result.guild_list;
			Tickers = result.ticker_list;

			// Direct items with remaining stock go to the front of premiumList and sold-out ones
			// to the end. Because each in-stock item is inserted at index 0, in-stock items end up
			// in reverse server order: direct items A and B, both in stock, give B, A, then the
			// premium items.
			if (result.direct_list != null)
			{
				foreach (ShopDirectItem directItem in result.direct_list)
				{
					if(directItem.remain_count > 0)
					{
						premiumList.Insert(0, directItem);
					}
					else
					{
						premiumList.Add(directItem);
					}
				}
			}
		}

		public IEnumerator PurchaseItem(ShopItem model)
		{
			var url = "/shop/buy";

			var postData = new Dictionary<string, string>();
			postData.Add("id", model.id.ToString());

			var client = new HttpClient<ResponseBuyResult>(url);

			yield return client.Execute(postData);

			responseBuy = client.GetResult();
			// The event is tracked only when the reply decoded, has a result dictionary, carries a
			// status key and that status equals "success"; a status such as lack or over_limit
			// records nothing.
			if ( responseBuy != null && responseBuy.result != null && responseBuy.result.ContainsKey("status") )
			{
				if( ((string)responseBuy.result["status"]) == ShopItemStatusType.success.ToString() )
				{
					// The sub-key is the item id and the value is a fixed count of one, since this
					// endpoint sends no count.
					GrowthbeatManager.GetInstance().TrackEventWithSubKey(PushEvent.PurchaseItem, model.id.ToString(), "1");
				}
			}
		}

		public ResponseBuyResult responseBuy;

		public IEnumerator DirectBuyItem(ShopItem model)
		{
			var url = "/shop/directbuy";
			var postData = new Dictionary<string, string>(){{"id" , model.id.ToString()}};
			var client = new HttpClient<ResponseBuyResult>(url);

			yield return client.Execute(postData);
			// Unlike PurchaseItem, a direct buy records no tracking event; the caller reads
			// responseBuy for the outcome.
			responseBuy = client.GetResult();
		}

		public class ResultShopPremiumItem
		{
			public BonusContent content;
			public ShopItemStatusType status;
		}

		public ResultShopPremiumItem responsePremium;

		public IEnumerator PremiumBuyItem(ShopPremiumItem model, int count = 1)
		{
			var url = "/shop/premiumbuy";
			var postData = new Dictionary<string, string>(){
				{"id" , model.id.ToString()},
				{"count" , count.ToString()},
			};
			var client = new HttpClient<ResultShopPremiumItem>(url);

			yield return client.Execute(postData);

			responsePremium = client.GetResult();
			// Here status is decoded straight into the enum, so the check compares values rather
			// than strings. The tracked value is the requested count: id 7 with count 3 records
			// sub-key "7" and value "3".
			if(responsePremium != null && responsePremium.status == ShopItemStatusType.success)
			{
				GrowthbeatManager.GetInstance().TrackEventWithSubKey(PushEvent.PurchasePremium, model.id.ToString(), count.ToString());
			}
		}

		public class ResultShopGuildItem
		{
			public BonusContent content;
			public ShopItemStatusType status;
		}

		public ResultShopGuildItem responseGuild;

		public IEnumerator GuildBuyItem(ShopGuildItem model, int count = 1)
		{
			var url = "/shop/guildbuy";
			var postData = new Dictionary<string, string>(){
				{"id" , model.id.ToString()},
				{"count" , count.ToString()},
			};
			var client = new HttpClient<ResultShopGuildItem>(url);

			yield return client.Execute(postData);

			// Same flow as PremiumBuyItem, but the reply is stored in responseGuild and tracked
			// under the guild purchase event.
			responseGuild = client.GetResult();
			if(responseGuild != null && responseGuild.status == ShopItemStatusType.success)
			{
				GrowthbeatManager.GetInstance().TrackEventWithSubKey(PushEvent.PurchaseGuild, model.id.ToString(), count.ToString());
			}
		}

		public IEnumerator RestoreAp(int ap = 0)
		{
			var url = "/shop/restore";

			var postData = new Dictionary<string, string>();
			// The ap argument is sent as-is and defaults to 0; nothing is read back, so the caller
			// must refetch state to see the effect.
			postData.Add("ap", ap.ToString());

			var client = new VoidHttpClient(url);
			yield return client.Execute(postData);
		}
	}
}
