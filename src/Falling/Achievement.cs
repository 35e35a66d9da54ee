/*
 * Reports fall-distance achievements to Google Play in ascending order of threshold, one request
 * at a time. SetAchievement stores the distance and starts _SendAchivement. For each threshold
 * that is reached but not yet flagged, the coroutine sets isWait, asks GooglePlayManager to send
 * progress, and yields each frame until OnReportResult clears the wait. A failed report ends the
 * run, so that threshold and every higher one stay unflagged and are tried again on a later call.
 */
#define PLAY_GAMES

using System.Collections;
using DisableLogging;
using GooglePlayGames;
using Polo;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Logger = DisableLogging.Logger;

namespace Falling
{
	
	public class Achievement : Singleton<Achievement>
	{
		public int fallDist = 0;

		/// <summary>
		/// Each flag is set only after its report succeeds, so a reported threshold is skipped on
		/// later runs.
		/// </summary>
		public bool success100=false;
		public bool success250=false;
		public bool success500=false;
		public bool success1000=false;
		public bool success1500=false;
		public bool success2000=false;
		public bool success2500=false;
		public bool success3000=false;
		
		string achievID = string.Empty;
		/// <summary>
		/// isWait is raised before each send and cleared by OnReportResult; isResult holds that
		/// report's outcome for the coroutine to read.
		/// </summary>
		bool isWait = false;
		bool isResult = false;
		
		/// <summary>
		/// Counts the SetAchievement calls that got past the authentication guard.
		/// </summary>
		int loginTryCount = 0;
		
		public void ShowAchievBoardAfterSendAchivement() {
			StartCoroutine(_ShowAchievBoardAfterSendAchivement());
		}
		
		IEnumerator _ShowAchievBoardAfterSendAchivement() {
			// Waiting on the nested coroutine keeps the board from opening until the pending
			// reports have finished or one has failed.
			yield return StartCoroutine(_SendAchivement());
			Logger.Log("yield return StartCoroutine (_SendAchivement());");
			Singleton<GooglePlayManager>.Instance.ShowAchievementBoard();
		}
		
		IEnumerator _SendAchivement() {
			Logger.Log("_SendAchivement()");
			
			// The body runs once: the final break ends it, and the earlier breaks skip the
			// remaining thresholds after a failed report. Example: with fallDist 600 and nothing
			// flagged, it sends 100, 250 and 500 in turn; if 250 fails, only success100 becomes
			// true.
			while(true) {
				if(fallDist >= 100 && !success100) {
					isWait = true;
					achievID = "YOUR_ACHIEVEMENT_ID_100";
					Singleton<GooglePlayManager>.Instance.SendAchievementProgress(achievID);
					while(isWait) yield return 0;
					if(!isResult) break;
					success100 = true;
				}
				if(fallDist >= 250 && !success250) {
					isWait = true;
					achievID = "YOUR_ACHIEVEMENT_ID_250";
					Singleton<GooglePlayManager>.Instance.SendAchievementProgress(achievID);
					while(isWait) yield return 0;
					if(!isResult) break;
					success250 = true;
				}
				if(fallDist >= 500 && !success500) {
					isWait = true;
					achievID = "YOUR_ACHIEVEMENT_ID_500";
					Singleton<GooglePlayManager>.Instance.SendAchievementProgress(achievID);
					while(isWait) yield return 0;
					if(!isResult) break;
					success500 = true;
				}
				if(fallDist >= 1000 && !success1000) {
					isWait = true;
					achievID="YOUR_ACHIEVEMENT_ID_1000";
					Singleton<GooglePlayManager>.Instance.SendAchievementProgress(achievID);
					while(isWait) yield return 0;
					if(!isResult) break;
					success1000 = true;
				}
				if(fallDist >= 1500 && !success1500) {
					isWait = true;
					achievID = "YOUR_ACHIEVEMENT_ID_1500";
					Singleton<GooglePlayManager>.Instance.SendAchievementProgress(achievID);
					while(isWait) yield return 0;
					if(!isResult) break;
					success1500 = true;
				}

				if(fallDist >= 2000 && !success2000)
				{
					isWait = true;
					achievID = "YOUR_ACHIEVEMENT_ID_2000";
					Singleton<GooglePlayManager>.Instance.SendAchievementProgress(achievID);
					while(isWait) yield return 0;
					if(!isResult) break;
					success2000 = true;
				}
				
				if(fallDist >= 2500 && !success2500)
				{
					isWait = true;
					achievID = "YOUR_ACHIEVEMENT_ID_2500";
					Singleton<GooglePlayManager>.Instance.SendAchievementProgress(achievID);
					while(isWait) yield return 0;
					if(!isResult) break;
					success2500 = true;
				}
				
				if(fallDist >= 3000 && !success3000)
				{
					isWait = true;
					achievID = "YOUR_ACHIEVEMENT_ID_3000";
					Singleton<GooglePlayManager>.Instance.SendAchievementProgress(achievID);
					while(isWait) yield return 0;
					if(!isResult) break;
					success3000 = true;
				}
				
				Logger.Log ("_SendAchivement break;");
				break;
			}
		}
		
		/// <summary>
		/// Called from GooglePlayManager's achievement callback; clearing isWait releases the
		/// coroutine's wait loop.
		/// </summary>
		public void OnReportResult(bool success)
		{
			isWait = false;
			isResult = success;
		}
		
		public void SetAchievement(int distance)
		{
			// While unauthenticated, a call proceeds only if fewer than two attempts are counted.
			// Example: if login keeps failing, the first two calls send (count 0, then 1) and the
			// third returns at once.
			if(!Singleton<GooglePlayManager>.Instance.IsAuthenticated() && loginTryCount >= 2) return;
			
			loginTryCount++;
			fallDist = distance;
			
			StartCoroutine(_SendAchivement());
		}

	}
}
