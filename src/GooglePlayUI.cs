/*
 * Drives Google Play Games sign-in, the leaderboard and achievement screens, and cloud save and
 * load of user data. Save and load share one path. A button starts a coroutine that waits 0.2 s,
 * signs in if needed, then shows the saved-game picker. The chosen slot is opened with
 * longest-playtime conflict resolution, and mSaving decides whether OnSavedGameOpened writes the
 * current XML user data or reads the slot back into SaveDataManager. A "cover" object goes up when
 * save or load starts; the final callbacks and failure branches hide it and show a toast.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Collections;
using System.Text;

/// <summary>
/// Google play UI.
/// </summary>
public class GooglePlayUI : MonoBehaviour
{
	/// <summary>
	/// Set by OpenCloudSaveData or OpenCloudLoadData before the picker opens; OnSavedGameSelected
	/// and OnSavedGameOpened read it to choose the write or read branch.
	/// </summary>
	private bool mSaving;
	/// <summary>
	/// Play time in seconds taken from the opened slot's metadata during a load, and copied into
	/// SettingData once the data arrives.
	/// </summary>
	private double totalPlayTime;
	/// <summary>
	/// Set while a coroutine waits; the button handlers skip starting another coroutine while it is
	/// true.
	/// </summary>
	private bool isProcessing;
	public Text googleLoginText; 
	
	void OnEnable()
	{
		isProcessing = false;
		CheckGoogleAuthenticate();
	}
	
	void Start()
	{
	}

	void Update()
	{
	}
	
	private void CheckGoogleAuthenticate()
	{
		// The label names the action available: sign out when authenticated, otherwise sign in.
		if (Social.localUser.authenticated)
			googleLoginText.text = Localization.Get("signOut");
		else
			googleLoginText.text = Localization.Get("signIn");
	}
	
	public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		GameObjectProvider.Instance.QuitObject("cover");
		if (status == SavedGameRequestStatus.Success)
		{
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("cloudSaveOK"), "help_bt");
		}
		else
		{
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("cloudSaveNO"), "help_bt");
		}
	}

	void SaveGame(ISavedGameMetadata game, string savedData)
	{
		// The playtime stored in metadata comes from SettingData's running total, which is what
		// the longest-playtime conflict rule compares.
		TimeSpan playtime = TimeSpan.FromSeconds(SettingData.Instance.TotalPlayTime);
		SaveGame(game, Encoding.UTF8.GetBytes(savedData), playtime);
	}
	
	/// <summary>
	/// Commits the bytes with metadata whose description lists the user's Wing and Coin counts and
	/// the local save time.
	/// </summary>
	void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
	{
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
		builder = builder.WithUpdatedPlayedTime(totalPlaytime).WithUpdatedDescription("Flower : " + DataClass.Instance.userData.Wing + ", Coin : " + DataClass.Instance.userData.Coin + "\n Saved game at " + DateTime.Now);
		
		SavedGameMetadataUpdate updatedMetadata = builder.Build();
		savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
	}
	
	public void OnSavedGameLoaded(SavedGameRequestStatus status, byte[] data)
	{
		GameObjectProvider.Instance.QuitObject("cover");
		if (status == SavedGameRequestStatus.Success)
		{
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("cloudLoadOK"), "help_bt");
            
			// Restores the play time captured in OnSavedGameOpened before the slot's XML replaces
			// the configuration and is written locally.
			SettingData.Instance.TotalPlayTime = totalPlayTime;

			string xmlStr = Encoding.Default.GetString(data);

			SaveDataManager.Instance.LoadConf(xmlStr);
			SaveDataManager.Instance.SaveUserData();
		}
		else
		{
            Debug.LogWarning("Error reading game: " + status);
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("cloudLoadNO"), "help_bt");
		}
	}
	
	// This is called when a saved game has been opened. Depending on whether we're saving or 
	// loading, either go on to write the game w/new data, or read the game's data.
	public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			if (mSaving)
			{
				SaveGame(game, SaveDataManager.Instance.GetXmlUserData());
			}
			else
			{
				// The load branch keeps the slot's playtime for OnSavedGameLoaded, then reads the
				// raw bytes.
				totalPlayTime = game.TotalTimePlayed.TotalSeconds;
				((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameLoaded);
			}
		}
		else
		{
			GameObjectProvider.Instance.QuitObject("cover");
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noCloud"), "help_bt");
		}
	}
	
	public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
	{
		if (status == SelectUIStatus.SavedGameSelected)
		{
			string filename;

			filename = game.Filename;

			Debug.Log("opening saved game:  " + game);
			if (mSaving)
			{
				// A new slot created from the picker has no filename, so one is built from "save"
				// plus the binary form of the current time.
				if (filename == null || filename.Length == 0)
				{
					filename = "save" + DateTime.Now.ToBinary();	
				}
			}
			
			// Open the file, resolving conflicts by keeping the save with the longest play time.
			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution (filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
		}
		else
		{
			GameObjectProvider.Instance.QuitObject("cover");
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noCloud"), "help_bt");
		}
	}
	
	/// <summary>
	/// The save picker shows one slot and allows creating and deleting slots (the arguments 1,
	/// true, true).
	/// </summary>
	private void OpenCloudSaveData()
	{
		mSaving = true;
		((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Save game progress",
		                                                            1,
		                                                            true,
		                                                            true,
		                                                            OnSavedGameSelected);
	}
	
	/// <summary>
	/// The load picker disables create and delete, so only an existing slot can be chosen.
	/// </summary>
	private void OpenCloudLoadData()
	{
		mSaving = false;
		((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Select saved game to load",
		                                                            1,
		                                                            false,
		                                                            false,
		                                                            OnSavedGameSelected);
	}
	
	public void ButtonAct_cloudSave()
	{
		GameObjectProvider.Instance.StartupObject("cover");

		if (isProcessing == false)
			StartCoroutine(WaitCloudSaveData());
	}
	
	private IEnumerator WaitCloudSaveData()
	{
		isProcessing = true;

		yield return new WaitForSeconds(0.2f);

		if (Social.localUser.authenticated == false)
		{
			// Sign-in is asynchronous. On success the picker opens from its callback; on failure
			// the cover is hidden and a no-connection toast shows.
			Social.localUser.Authenticate((bool success) => {
				if (success)
				{
					OpenCloudSaveData();
				}
				else
				{
					GameObjectProvider.Instance.QuitObject("cover");
					ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noConnect"), "help_bt");	
				}
			});
		}
		else
			OpenCloudSaveData();

		// Cleared as soon as the sign-in request is issued, before its callback runs.
		isProcessing = false;
	}
	
	public void ButtonAct_cloudLoad()
	{
		GameObjectProvider.Instance.StartupObject("cover");

		if (isProcessing == false)
			StartCoroutine(WaitCloudLoadData());
	}
	
	private IEnumerator WaitCloudLoadData()
	{
		isProcessing = true;
		
		yield return new WaitForSeconds(0.2f);

		if (Social.localUser.authenticated == false)
		{
			Social.localUser.Authenticate((bool success) => {
				if (success)
				{
					OpenCloudLoadData();
				}
				else
				{
					GameObjectProvider.Instance.QuitObject("cover");
					ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noConnect"), "help_bt");	
				}
			});
		}
		else
			OpenCloudLoadData();

		isProcessing = false;
	}

	public void ButtonAct_ShowLeaderboardUI()
	{
		if (isProcessing == false)
			StartCoroutine(ShowLeaderboardUI());
	}
	
	private IEnumerator ShowLeaderboardUI()
	{
		isProcessing = true;
		
		yield return new WaitForSeconds(0.2f);
		
		if (Social.localUser.authenticated == false)
		{
			// A fresh sign-in also calls DoListAchievements before showing the leaderboard; the
			// already-signed-in branch does not.
			Social.localUser.Authenticate((bool success) => {
				if (success)
				{
					AchievementHandler.Instance.DoListAchievements();
					Social.ShowLeaderboardUI();	
				}
				else
				{
					ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noConnect"), "help_bt");	
				}
			});
		}
		else
			Social.ShowLeaderboardUI();

		isProcessing = false;
	}

	public void ButtonAct_ShowAchievementsUI()
	{
		if (isProcessing == false)
			StartCoroutine(ShowAchievementsUI());
	}

	private IEnumerator ShowAchievementsUI()
	{
		isProcessing = true;

		yield return new WaitForSeconds(0.2f);
		
		if (Social.localUser.authenticated == false)
		{
			Social.localUser.Authenticate((bool success) => {
				if (success)
				{
					AchievementHandler.Instance.DoListAchievements();
					Social.ShowAchievementsUI();	
				}
				else
				{
					ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noConnect"), "help_bt");	
				}
			});
		}
		else
			Social.ShowAchievementsUI();

		isProcessing = false;
	}

	/// <summary>
	/// Signed-out users start the delayed login; signed-in users are signed out and the label is
	/// reset.
	/// </summary>
	public void ButtonAct_Authenticate()
	{
		if (Social.localUser.authenticated == false)
		{
			if (isProcessing == false)
				StartCoroutine(WaitGoogleLogin());
		}
		else
		{
			((PlayGamesPlatform)Social.Active).SignOut();
			googleLoginText.text = Localization.Get("signIn");
		}
	}
	
	private void GoogleLogin()
	{
		// On success the achievement list is requested and the label refreshed; on failure a
		// no-connection toast shows.
		Social.localUser.Authenticate((bool success) => {
			if (success)
			{
				AchievementHandler.Instance.DoListAchievements();
				CheckGoogleAuthenticate();
			}
			else
			{
				ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noConnect"), "help_bt");	
			}
		});
	}
	
	private IEnumerator WaitGoogleLogin()
	{
		isProcessing = true;
		
		yield return new WaitForSeconds(0.2f);

		GoogleLogin();

		isProcessing = false;
	}
}
