/*
 * Fetches the artifact list and keeps it in Artifacts for callers.
 */
using System.Collections;
using System.Collections.Generic;

namespace App.Service
{
	public class ArtifactService : ServiceBase
	{
		class ResponseList
		{
			public List<Model.Artifact.Artifact> artifacts;
		}

		public List<Model.Artifact.Artifact> Artifacts { get; private set; }

		public IEnumerator RequestList(bool useCache = true)
		{
			var url = "/artifact/list";

			var client = new HttpClient<ResponseList>(url);
			yield return client.Execute(null, useCache);

			// A failed request yields an empty reply whose list is null, so Artifacts becomes
			// null.
			Artifacts = client.GetResult().artifacts;
		}
	}
}
