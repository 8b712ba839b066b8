using System.Collections;
using App.Model.Feature;

namespace App.Service
{
	/// <summary>
	/// The events running now and the artifacts they boost.
	/// </summary>
	public class FeatureService : ServiceBase
	{
		class ResponseList
		{
			public FeatureItem[] features;
			public FeatureBoost[] boosts;
		}

		public FeatureItem[] featureList;

		public FeatureBoost[] boosts;

		public IEnumerator RequestList()
		{
			var url = "/feature/list";

			var client = new HttpClient<ResponseList>(url);

			yield return client.Execute(null, false);

			var response = client.GetResult();
			featureList = response.features;
			boosts = response.boosts;
		}
	}
}
