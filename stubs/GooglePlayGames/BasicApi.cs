// Stand-in for the Google Play Games plug-in's client configuration (GooglePlayGames.BasicApi): written for this project, not the plug-in's code.
namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork }

	public class PlayGamesClientConfiguration
	{
		internal readonly bool savedGames;
		internal PlayGamesClientConfiguration(bool savedGames) { this.savedGames = savedGames; }

		public class Builder
		{
			bool savedGames;
			public Builder() {}
			public Builder EnableSavedGames() { savedGames = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(savedGames); }
		}
	}
}
