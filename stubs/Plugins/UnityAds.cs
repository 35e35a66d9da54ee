// Stand-in for Unity Ads: no ad is shown; every ad reports that it finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("Ad: " + placementId + " (none shown; finished)");
			options.resultCallback(ShowResult.Finished);
		}
	}
}
