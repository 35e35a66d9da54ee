// Stand-in for Google Play Games: sign-in, scores and achievements kept in memory, boards printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			/// <summary>
			/// Always succeeds at once, unlike the Play Games plug-in, which signs in through
			/// Google Play and may call back with false.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		readonly LocalUser user = new LocalUser();
		public readonly List<(string board, long score)> Scores = new List<(string, long)>();
		public readonly List<(string id, double progress)> Progress = new List<(string, double)>();
		public readonly Dictionary<string, int> Steps = new Dictionary<string, int>();

		public static void Activate()
		{
			Social.Active = Social.Active as PlayGamesPlatform ?? new PlayGamesPlatform();
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Scores.Add((board, score));
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Progress.Add((achievementID, progress));
			callback(true);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			int count;
			Steps.TryGetValue(achievementID, out count);
			Steps[achievementID] = count + steps;
			callback(true);
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("Leaderboard: " + string.Join(", ", Scores));
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("Achievements: " + string.Join(", ", Progress) + "; steps: " + string.Join(", ", Steps));
		}

		public void SignOut()
		{
			user.authenticated = false;
		}
	}
}
