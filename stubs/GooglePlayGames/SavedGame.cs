// Stand-in for the Google Play Games plug-in's cloud save (GooglePlayGames.BasicApi.SavedGame): written for this project, not the plug-in's code.
// Saved games live by name in memory for the life of the process.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy { UseMostRecentlySaved }
	public enum SavedGameRequestStatus { Success = 1, InternalError = -2, AuthenticationError = -3 }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		DateTime LastModifiedTimestamp { get; }
	}

	public class SavedGameMetadataUpdate
	{
		public class Builder
		{
			public Builder() {}
			/// <summary>
			/// The description and played time are dropped here, so Build gives an empty update; in
			/// the plug-in, both are written to the saved game's metadata on commit.
			/// </summary>
			public Builder WithUpdatedDescription(string description) { return this; }
			public Builder WithUpdatedPlayedTime(TimeSpan playedTime) { return this; }
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void Delete(ISavedGameMetadata metadata);
	}

	class SavedGameMetadata : ISavedGameMetadata
	{
		public string Filename { get; set; }
		public DateTime LastModifiedTimestamp { get; set; }
		public byte[] data = new byte[0];
		public SavedGameMetadata Snapshot() { return (SavedGameMetadata)MemberwiseClone(); }
	}

	class SavedGameClient : ISavedGameClient
	{
		static readonly Dictionary<string, SavedGameMetadata> store = new Dictionary<string, SavedGameMetadata>();

		// The plug-in answers asynchronously: the reply comes on the next frame.
		static void Later(Delegate callback, Action reply) { if (callback != null) UnityEngine.Engine.Reply(callback.Target as UnityEngine.Object, reply); }

		// Not signed in, or saved games not enabled in the configuration: the call cannot be served.
		static SavedGameRequestStatus? Refusal(string what)
		{
			PlayGamesPlatform p = PlayGamesPlatform.Instance;
			SavedGameRequestStatus? refusal = null;
			if (!p.signedIn) refusal = SavedGameRequestStatus.AuthenticationError;
			else if (!p.config.savedGames) refusal = SavedGameRequestStatus.InternalError;
			if (refusal != null) PlayGamesPlatform.Trace(what + ": " + refusal);
			return refusal;
		}

		/// <summary>
		/// source and resolutionStrategy are ignored here, because a save held in memory has no
		/// cached or conflicting copy to choose between, unlike in the plug-in.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedGameRequestStatus? refusal = Refusal("open " + filename);
			if (refusal != null) { Later(callback, () => callback(refusal.Value, null)); return; }
			SavedGameMetadata saved;
			if (!store.TryGetValue(filename, out saved))
				store[filename] = saved = new SavedGameMetadata { Filename = filename, LastModifiedTimestamp = DateTime.Now };
			PlayGamesPlatform.Trace("open " + filename + " (" + saved.data.Length + " bytes)");
			Later(callback, () => callback(SavedGameRequestStatus.Success, saved.Snapshot()));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedGameRequestStatus? refusal = Refusal("commit");
			if (refusal != null) { Later(callback, () => callback(refusal.Value, null)); return; }
			SavedGameMetadata saved;
			if (!store.TryGetValue(metadata.Filename, out saved)) store[metadata.Filename] = saved = ((SavedGameMetadata)metadata).Snapshot();
			saved.data = (byte[])updatedBinaryData.Clone();
			saved.LastModifiedTimestamp = DateTime.Now;
			PlayGamesPlatform.Trace("commit " + saved.Filename + " (" + saved.data.Length + " bytes)");
			Later(callback, () => callback(SavedGameRequestStatus.Success, saved.Snapshot()));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			// Served when the reply comes, by the session as it is then; a refused read hands over no data.
			Later(completedCallback, () =>
			{
				SavedGameRequestStatus? refusal = Refusal("read");
				if (refusal != null) { completedCallback(refusal.Value, null); return; }
				SavedGameMetadata saved;
				byte[] data = store.TryGetValue(metadata.Filename, out saved) ? (byte[])saved.data.Clone() : new byte[0];
				PlayGamesPlatform.Trace("read " + metadata.Filename + " (" + data.Length + " bytes)");
				completedCallback(SavedGameRequestStatus.Success, data);
			});
		}

		public void Delete(ISavedGameMetadata metadata)
		{
			if (Refusal("delete") != null) return;
			store.Remove(metadata.Filename);
			PlayGamesPlatform.Trace("delete " + metadata.Filename);
		}
	}
}
