// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local
// player who signs in; reported progress and scores are kept in memory; the UIs are only logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
		/// <summary>Reads back the scores reported to a board (not called by the game; for a test).</summary>
		public static void LoadScores(string board, Action<IScore[]> callback) => Active.LoadScores(board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void LoadScores(string board, Action<IScore[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	/// <summary>
	/// Here IAchievement has only id and completed; Unity's interface also has percentCompleted,
	/// hidden and lastReportedDate.
	/// </summary>
	public interface IAchievement
	{
		string id { get; }
		bool completed { get; }
	}

	/// <summary>
	/// Here IScore has only value; Unity's also has leaderboardID, userID, date, formattedValue and
	/// rank.
	/// </summary>
	public interface IScore
	{
		long value { get; }
	}

	/// <summary>The platform of this machine: one local player, records kept in memory.</summary>
	public class Local : ISocialPlatform
	{
		class User : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
		}
		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed => percentCompleted >= 100.0;
		}
		class Score : IScore
		{
			public string leaderboardID { get; set; }
			public long value { get; set; }
		}

		readonly User user = new User();
		readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
		readonly List<Score> scores = new List<Score>();

		public ILocalUser localUser => user;

		internal void SignOut() => user.authenticated = false;

		/// <summary>Progress only rises, as on the services; nothing is kept while signed out.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				if (!achievements.TryGetValue(achievementID, out Achievement a))
					achievements[achievementID] = a = new Achievement { id = achievementID };
				a.percentCompleted = Math.Max(a.percentCompleted, progress);
			}
			callback?.Invoke(user.authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
				scores.Add(new Score { leaderboardID = board, value = score });
			callback?.Invoke(user.authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> callback) =>
			callback?.Invoke(user.authenticated ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);

		public void LoadScores(string board, Action<IScore[]> callback) =>
			callback?.Invoke(scores.Where(s => s.leaderboardID == board).ToArray<IScore>());

		public void ShowAchievementsUI() => Debug.Log("[Social] ShowAchievementsUI: " + achievements.Count + " achievements");
		public void ShowLeaderboardUI() => Debug.Log("[Social] ShowLeaderboardUI: " + scores.Count + " scores");
	}
}
