// Stand-in for the Google Play Games plug-in (GooglePlayGames): written for this project, not the plug-in's code.
// One local player signs in at once; scores, achievement progress and UI calls are recorded, not sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// What reached Play Games, one readable line each (host and tests read it).
		public static List<string> recorded = new List<string>();
		public static bool DebugLogEnabled { get; set; }

		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		internal PlayGamesClientConfiguration config = new PlayGamesClientConfiguration(false);
		readonly LocalPlayer player = new LocalPlayer();
		readonly SavedGameClient savedGames = new SavedGameClient();

		PlayGamesPlatform() {}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance.config = configuration ?? new PlayGamesClientConfiguration(false);
			Trace("initialized, saved games " + (Instance.config.savedGames ? "on" : "off"));
		}

		public static void Activate() { Social.Active = Instance; }

		public ILocalUser localUser { get { return player; } }
		public ISavedGameClient SavedGame { get { return savedGames; } }
		internal bool signedIn { get { return player.authenticated; } }

		public void SignOut()
		{
			if (player.authenticated) Debug.Log("[play games] signed out " + player.id);
			player.SignOut();
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			Report("progress " + achievementId + " " + progress.ToString(CultureInfo.InvariantCulture), callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Report("score " + score.ToString(CultureInfo.InvariantCulture) + " " + board, callback);
		}

		public void ShowAchievementsUI() { Report("ui achievements", null); }
		public void ShowLeaderboardUI() { Report("ui leaderboard", null); }

		void Report(string line, Action<bool> callback)
		{
			if (signedIn) {
				recorded.Add(line);
				Debug.Log("[play games] " + line);
			} else Debug.Log("[play games] not signed in, dropped: " + line);
			if (callback != null) callback(signedIn);
		}

		internal static void Trace(string line) { if (DebugLogEnabled) Debug.Log("[play games] " + line); }

		class LocalPlayer : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string id { get; private set; } = string.Empty;

			/// <summary>
			/// Sign-in here always succeeds at once, using the id from GPG_PLAYER_ID or
			/// "local_player"; the real plug-in runs the Play Games sign-in flow, which can fail
			/// and then calls back with false.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				if (!authenticated) {
					string envId = Environment.GetEnvironmentVariable("GPG_PLAYER_ID");
					id = string.IsNullOrEmpty(envId) ? "local_player" : envId;
					authenticated = true;
					Debug.Log("[play games] signed in as " + id);
				}
				if (callback != null) callback(true);
			}

			public void SignOut() { authenticated = false; id = string.Empty; }
		}
	}
}
