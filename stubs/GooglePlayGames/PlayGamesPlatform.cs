// Stands in for the Google Play Games plugin (GooglePlayGames, .BasicApi, .BasicApi.SavedGame):
// the local Social platform, plus saved games kept as files under Application.persistentDataPath.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;
		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());

		readonly PlayGamesClientConfiguration config;
		PlayGamesPlatform(PlayGamesClientConfiguration config) { this.config = config; SavedGame = new SavedGameClient(this); }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform(configuration);

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public new void SignOut() => base.SignOut();

		public ISavedGameClient SavedGame { get; }

		internal bool SavedGamesEnabled => config.savedGames;

		internal static void Log(string message)
		{
			if (DebugLogEnabled)
				Debug.Log("[Play Games] " + message);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		internal bool savedGames;

		public class Builder
		{
			bool savedGames;
			public Builder EnableSavedGames() { savedGames = true; return this; }
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { savedGames = savedGames };
		}
	}

	public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// Only the statuses this stub returns are defined; the plugin's enum also has TimeoutError.
	/// </summary>
	public enum SavedGameRequestStatus { Success = 1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
	public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1, AuthenticationError = -3 }
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		internal TimeSpan? playedTime;
		internal string description;

		public struct Builder
		{
			TimeSpan? playedTime;
			string description;
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { playedTime = newPlayedTime; return this; }
			public Builder WithUpdatedDescription(string newDescription) { description = newDescription; return this; }
			public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { playedTime = playedTime, description = description };
		}
	}

	public interface ISavedGameClient
	{
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	/// <summary>One saved game: file "name.save" = played seconds, description, data.</summary>
	class SavedGameMetadata : ISavedGameMetadata
	{
		public string Filename { get; set; }
		public TimeSpan TotalTimePlayed { get; set; }
		public string Description { get; set; }
		public bool IsOpen { get; set; }
		public override string ToString() => $"[SavedGame: {Filename}, played {TotalTimePlayed}, \"{Description}\"]";
	}

	class SavedGameClient : ISavedGameClient
	{
		readonly PlayGamesPlatform platform;
		public SavedGameClient(PlayGamesPlatform platform) { this.platform = platform; }

		static string Folder => Path.Combine(Application.persistentDataPath, "SavedGames");
		static string PathOf(string filename) => Path.Combine(Folder, filename + ".save");

		/// <summary>Success, or why the service refuses: signed out, or saved games not enabled.</summary>
		SavedGameRequestStatus Check()
		{
			if (!platform.localUser.authenticated) return SavedGameRequestStatus.AuthenticationError;
			return platform.SavedGamesEnabled ? SavedGameRequestStatus.Success : SavedGameRequestStatus.InternalError;
		}

		static SavedGameMetadata ReadMetadata(string filename, out byte[] data)
		{
			using var r = new BinaryReader(File.OpenRead(PathOf(filename)));
			var m = new SavedGameMetadata { Filename = filename, TotalTimePlayed = TimeSpan.FromSeconds(r.ReadDouble()), Description = r.ReadString() };
			data = r.ReadBytes(r.ReadInt32());
			return m;
		}

		/// <summary>No picker is shown: the player takes the latest saved game, or a new slot
		/// (empty file name) when there is none and creating is offered.</summary>
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			PlayGamesPlatform.Log("ShowSelectSavedGameUI: " + uiTitle);
			// Here every callback runs before the method returns, whereas the Play Games plugin
			// answers later, after the service replies.
			var status = Check();
			if (status != SavedGameRequestStatus.Success)
			{
				callback(status == SavedGameRequestStatus.AuthenticationError ? SelectUIStatus.AuthenticationError : SelectUIStatus.InternalError, null);
				return;
			}
			// maxDisplayedSavedGames and showDeleteSaveUI are ignored here, while the plugin
			// passes them to Google's picker screen. Picking is by the newest write time.
			var latest = Directory.Exists(Folder) ? new DirectoryInfo(Folder).GetFiles("*.save").OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault() : null;
			if (latest != null)
				callback(SelectUIStatus.SavedGameSelected, ReadMetadata(Path.GetFileNameWithoutExtension(latest.Name), out _));
			else if (showCreateSaveUI)
				callback(SelectUIStatus.SavedGameSelected, new SavedGameMetadata { Filename = "" });
			else
				callback(SelectUIStatus.UserClosedUI, null);
		}

		/// <summary>Files of one device never conflict, so the strategy has nothing to settle.</summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
		{
			var status = Check();
			if (status == SavedGameRequestStatus.Success && (string.IsNullOrEmpty(filename) || filename.Length > 100 || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
				status = SavedGameRequestStatus.BadInputError;
			if (status != SavedGameRequestStatus.Success)
			{
				completedCallback(status, null);
				return;
			}
			var m = File.Exists(PathOf(filename)) ? ReadMetadata(filename, out _) : new SavedGameMetadata { Filename = filename, Description = "" };
			m.IsOpen = true;
			PlayGamesPlatform.Log("opened " + m);
			completedCallback(SavedGameRequestStatus.Success, m);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			var status = Check();
			if (status == SavedGameRequestStatus.Success && !(metadata is SavedGameMetadata m && m.IsOpen))
				status = SavedGameRequestStatus.BadInputError;
			byte[] data = new byte[0];
			if (status == SavedGameRequestStatus.Success && File.Exists(PathOf(metadata.Filename)))
				ReadMetadata(metadata.Filename, out data);
			completedCallback(status, status == SavedGameRequestStatus.Success ? data : null);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			var status = Check();
			var m = metadata as SavedGameMetadata;
			if (status == SavedGameRequestStatus.Success && (m == null || !m.IsOpen || updatedBinaryData == null))
				status = SavedGameRequestStatus.BadInputError;
			if (status != SavedGameRequestStatus.Success)
			{
				callback(status, null);
				return;
			}
			var saved = new SavedGameMetadata { Filename = m.Filename, TotalTimePlayed = updateForMetadata.playedTime ?? m.TotalTimePlayed, Description = updateForMetadata.description ?? m.Description };
			Directory.CreateDirectory(Folder);
			using (var w = new BinaryWriter(File.Create(PathOf(m.Filename))))
			{
				w.Write(saved.TotalTimePlayed.TotalSeconds);
				w.Write(saved.Description);
				w.Write(updatedBinaryData.Length);
				w.Write(updatedBinaryData);
			}
			m.IsOpen = false;
			PlayGamesPlatform.Log("committed " + saved);
			callback(SavedGameRequestStatus.Success, saved);
		}
	}
}
