/*
 * Sends one custom Unity Analytics event named GameResult, carrying the run's score, play time and
 * item count as parameters.
 */
using System.Collections.Generic;
using Polo;
using UnityEngine.Analytics;

namespace Falling
{
	public class UnityAnalyticsMgr : Singleton<UnityAnalyticsMgr>
	{
		public void GameResult(int score, float playTime, int itemCount)
		{
			Analytics.CustomEvent("GameResult", new Dictionary<string, object>
			{
				{ "score", score },
				{ "playTime", playTime },
				{ "itemCount", itemCount },
			});
		}
	}
}
