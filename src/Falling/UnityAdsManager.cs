using System;
using Polo;
using UnityEngine.Advertisements;

namespace Falling
{
	public class UnityAdsManager : Singleton<UnityAdsManager>
	{
		/// <summary>
		/// onDone runs only when the ad was watched to the end.
		/// </summary>
		public void PlayAd(Action onDone, string placementId)
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = result =>
			{
				if(result == ShowResult.Finished && onDone != null)
					onDone();
			};
			Advertisement.Show(placementId, options);
		}
	}
}
