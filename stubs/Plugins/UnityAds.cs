/*
 * Stand-in for the legacy Unity Ads API (namespace UnityEngine.Advertisements): Advertisement
 * .Initialize, SetMetaData, IsReady and Show, MetaData, ShowOptions and ShowResult. No ad is ever
 * ready; Show without a ready ad answers the result callback with Failed, as the legacy API did.
 * Each call is logged.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public class MetaData
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public MetaData(string category)
		{
			this.category = category;
		}

		public string category { get; private set; }

		public void Set(string key, object value)
		{
			this.values[key] = value;
		}

		public override string ToString()
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, object> pair in this.values)
				pairs.Add(pair.Key + "=" + pair.Value);
			return this.category + " {" + string.Join(", ", pairs) + "}";
		}
	}

	public static class Advertisement
	{
		public static void Initialize(string gameId)
		{
			Debug.Log("Advertisement.Initialize " + gameId);
		}

		public static void SetMetaData(MetaData metaData)
		{
			Debug.Log("Advertisement.SetMetaData " + metaData);
		}

		public static bool IsReady(string placementId)
		{
			Debug.Log("Advertisement.IsReady " + placementId + ": no ad");
			return false;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement.Show " + placementId + ": no ad, Failed");
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(ShowResult.Failed);
		}
	}
}
