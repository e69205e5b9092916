// Stands in for Unity Ads (UnityEngine.Advertisements): nothing is shown; every video is ready
// and is reported as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) => true;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("[Unity Ads] video \"" + placementId + "\" watched to the end");
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
