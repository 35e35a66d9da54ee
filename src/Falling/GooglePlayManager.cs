/*
 * Wraps Google Play Games sign-in, leaderboard and achievement calls behind Unity's Social API.
 * Each public request is dropped while isLoading is set. Otherwise it runs at once when the user
 * is signed in, or stores its arguments and an afterLogin kind and starts authentication, and
 * Callback_Login replays the stored request on success. The loading overlay stays up while a
 * request is outstanding, and achievement outcomes go back to Achievement.OnReportResult, which
 * unblocks that class's reporting coroutine.
 */
#define GOOGLE_PLAY
#define ANDROID

using DisableLogging;
using GooglePlayGames;
using Polo;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Falling
{
    public class GooglePlayManager : Singleton<GooglePlayManager>
    {
        const string boardId = "YOUR_LEADERBOARD_ID";

        /// <summary>
        /// Guard shared by all requests: it is set when authentication or a report starts and
        /// cleared in its callback.
        /// </summary>
        public bool isLoading { get; private set; }

        /// <summary>
        /// Arguments saved by the public methods so they can be replayed after login.
        /// </summary>
        private string achievementID;
        private int achievementStep = 0;
        private long sendScore = 0;

        enum AFTER_LOGIN
        {
            RANKING = 0,
            ACHIEVEMENT = 1,
            ACHIEVEMENT_INCREASE = 2,
            ACHIEVEMENT_BOARD = 3,
        }
        /// <summary>
        /// Which stored request Callback_Login replays; only the latest request made before login
        /// completes is kept.
        /// </summary>
        private AFTER_LOGIN afterLogin;
        
        public delegate void Callback(bool success);
        
        void Start()
        {
            isLoading = false;
            // Makes Play Games the active Social platform, which the Social calls and the
            // PlayGamesPlatform casts below depend on.
            PlayGamesPlatform.Activate();
        }
        
        public override void ReleaseInstance()
        {
            SignOut();
        }

        void Authenticate()
        {
            isLoading =  true;
            GameMain.Loading.ShowLoading(this);
            Social.localUser.Authenticate (Callback_Login);
        }
        
        public bool IsAuthenticated()
        {
            return Social.localUser.authenticated;
        }

        void Callback_Login(bool success)
        {
            // On failure the overlay is hidden and the pending request is not replayed.
            if(success)
            {
                GameMain.Loading.HideLoading(this);
                isLoading = false;
                
               switch(afterLogin)
               {
                    case AFTER_LOGIN.RANKING: {
                        ReportScore(sendScore, boardId);
                        break;
                    }
                    
                    case AFTER_LOGIN.ACHIEVEMENT: {
                        ReportAchievementProgress(achievementID);
                        break;
                    }
                    
                    case AFTER_LOGIN.ACHIEVEMENT_INCREASE: {
                        ReportAchievementIncrease(achievementID, achievementStep);
                        break;
                    }
                    
                    case AFTER_LOGIN.ACHIEVEMENT_BOARD: {
                        ShowAchievement();
                        break;
                    }
               }
            }
            else
            {
                isLoading = false;
                GameMain.Loading.HideLoading(this);
            }
        }
        
        void ReportScore(long score, string board)
        {
            isLoading = true;
            GameMain.Loading.ShowLoading(this);
            Social.ReportScore(score, board, Callback_ReportScore);
        }
        
        void Callback_ReportScore(bool success)
        {
            isLoading = false;
            GameMain.Loading.HideLoading(this);
            // The leaderboard UI opens whether or not the score report succeeded.
            Social.ShowLeaderboardUI();
        }
        
        void ReportAchievementProgress (string achievementID)
        {
            isLoading = true;
			GameMain.Loading.ShowLoading(this);
            // Uses ReportProgress's default of 100 percent, which unlocks the achievement.
            ReportProgress(achievementID, Callback_Achievement);
        }
        
        /// <summary>
        /// Shared by progress and increment reports.
        /// </summary>
        void Callback_Achievement(bool success)
        {
            GameMain.Loading.HideLoading(this);
            isLoading = false;
            Singleton<Achievement>.Instance.OnReportResult(success);
        }

        void ReportAchievementIncrease(string achievementID, int step)
        {
            isLoading = true;
            GameMain.Loading.ShowLoading(this);
            IncrementAchievement(achievementID, step, Callback_Achievement);
        }

         void ShowAchievement()
        {
            Social.ShowAchievementsUI();
        }
        
        public void SendScore(long score)
        {
            if (isLoading) return;

            sendScore = score;

            if (Social.localUser.authenticated)
            {
                ReportScore (sendScore, boardId);
            }
            else {
                afterLogin = AFTER_LOGIN.RANKING;
                Authenticate ();
            }
        }
        
        public void SendAchievementProgress (string achievID)
        {
            if (isLoading) return;

            achievementID = achievID;
            
            if (Social.localUser.authenticated)
            {
                ReportAchievementProgress (achievementID);
            }
            else {
                afterLogin = AFTER_LOGIN.ACHIEVEMENT;
                Authenticate ();
            }
        }
        
        public void SendAchievementIncrease(string achievementID, int step)
        {
            if (isLoading) return;

            this.achievementID = achievementID;
            this.achievementStep = step;

            if (Social.localUser.authenticated) {
                ReportAchievementIncrease(achievementID, step);
            }
            else {
                afterLogin = AFTER_LOGIN.ACHIEVEMENT_INCREASE;
                Authenticate();
            }
        }

        public void ShowAchievementBoard ()
        {
            if (isLoading) return;

            if (Social.localUser.authenticated) {
                ShowAchievement ();
            }
            else
            {
                afterLogin = AFTER_LOGIN.ACHIEVEMENT_BOARD;
                Authenticate();
            }
        }
        
        public void ShowLeaderboard()
        {
            if (isLoading) return;

            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                // A sign-in from here is replayed as a report of the last stored score, whose
                // callback then opens the leaderboard.
                afterLogin = AFTER_LOGIN.RANKING;
                Authenticate();   
            }
        }

		/// <summary>
		/// Needs Play Games as the active Social platform; ReleaseInstance calls this when the
		/// singleton is released.
		/// </summary>
		public static void SignOut() {
			(Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut ();
		}

		/// <summary>
		/// Adapts the platform's result to Callback, skipping a null callback.
		/// </summary>
		public static void ReportProgress(string achievementID, Callback callback, double progress = 100.0 )
		{
			Social.ReportProgress( achievementID, progress,  (bool success) => {
				if (callback != null) {
					callback( success );
				}
			});
		}

		/// <summary>
		/// Adds steps to an incremental achievement through the Play Games platform directly; a
		/// null callback is ignored.
		/// </summary>
		public static void IncrementAchievement(string achievementID, int steps, Callback callback)
		{
			(Social.Active as GooglePlayGames.PlayGamesPlatform).IncrementAchievement( achievementID, steps, (bool success) => {
				if (callback != null) {
					callback( success );
				}
			});
		}
    }
}
