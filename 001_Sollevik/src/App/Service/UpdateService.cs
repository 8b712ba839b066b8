/*
 * Asks the server which master data APIs need updating, given the client's current master API
 * version, and stores the reply in updateMasterPaths.
 */
using System.Collections;
using App.Model.Update;

namespace App.Service
{
	public class UpdateService : ServiceBase
	{
		class UpdateListResponse
		{
			public UpdateStatus[] apis;
		}

		public UpdateStatus[] updateMasterPaths { get; private set; }
		
		public IEnumerator RequestUpdateList(int version = 0)
		{
			var url = "/update/list";
			// The version goes in the query string, so 12 gives
			// /update/list?master_api_version=12; the default sends version 0.
			url = url + "?master_api_version="+version;
			var client = new HttpClient<UpdateListResponse>(url);

			yield return client.ExecuteForUpdateApi();

			var response = client.GetResult();
			updateMasterPaths = response.apis;
		}
	}
}
