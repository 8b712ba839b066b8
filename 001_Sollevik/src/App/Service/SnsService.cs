/*
 * Fetches the list of shareable posts, claims a share reward and fetches invite text. Each is a
 * coroutine that stores its decoded reply in a public field once the request completes.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Util;
using JsonFx;


namespace App.Service
{
	public class SnsService : ServiceBase
	{
		/// <summary>
		/// Maps the sns_list key onto snsList; RequestSharelist then copies the array into the
		/// outer field of the same name.
		/// </summary>
		public class ResponseList
		{
			[JsonName(Name = "sns_list")]
			public SnsPost[] snsList;
		}

		public SnsPost[] snsList;

		public class ResultSnsPost
		{

			BonusContent content;
			private string status;
		}

			
		public IEnumerator RequestSharelist()
		{
			var url = "/sns/sharelist";
			var client = new HttpClient<ResponseList>(url);

			yield return client.Execute();

			var result = client.GetResult();
			snsList = result.snsList;
		}

		public IEnumerator RequestSharereward(int id)
		{
			var url = "/sns/sharereward";
			// The post id is the only field sent to claim the reward.
			var postData = new Dictionary<string, string>(){{"id" , id.ToString()}};

			var client = new HttpClient<ResultSnsPost>(url);

			yield return client.Execute(postData);
		}

		public class ResultSnsInvite
		{
			public string message;
			public string url;
		}

		public ResultSnsInvite snsInvite;
		
		public IEnumerator RequestSnsInvite()
		{
			var url = "/sns/invite";
			
			var client = new HttpClient<ResultSnsInvite>(url);
			
			yield return client.Execute();
			
			var result = client.GetResult();
			// The invite message and url are kept together in snsInvite for the caller.
			snsInvite = result;
		}

	}
}
