// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): written for
// this project, not Unity's code. The active platform is whatever the sign-in plug-in activates.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		// Until a plug-in activates its own platform, Unity's default one: nobody signed in.
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

		class Local : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public string id { get { return string.Empty; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
			public void ShowAchievementsUI() { Debug.Log("[social] not signed in: no achievements UI"); }
			public void ShowLeaderboardUI() { Debug.Log("[social] not signed in: no leaderboard UI"); }
		}
	}
}
