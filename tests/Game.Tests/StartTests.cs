/*
 * Runs the game from its title scene through simulated engine frames and checks start-up, saving
 * and loading. Scene.Fresh gives each test a fresh save directory, kept in dir so the tests can
 * read or damage files. Application.Quit followed by StartScene.Launch closes and restarts the
 * game on the same saves. The last tests call DCFileData version updates and DCFileManager's
 * cache, file and export paths directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	readonly string dir;

	public StartTests() { dir = Scene.Fresh(); }

	/// <summary>
	/// The player's data in the current DataClass, read again after every launch.
	/// </summary>
	static UserData User => DataClass.Instance.userData;

	/// <summary>From the title to the main menu: the automatic start at autoLoadTime (3 s) plus the
	/// start's short waits.</summary>
	static void ToMainMenu() => Scene.Run(3.6f);

	[Fact]
	public void TheGameStartsAndReachesTheMainMenu()
	{
		var title = StartScene.Launch(SystemLanguage.Korean);
		Assert.Equal("korean", Localization.language); // chosen from the system language at start
		Scene.Run(0.9f);
		Assert.False(StartScene.startButton.activeSelf);
		Assert.Equal(1, User.Lastship); // no save yet: DataInit made a new player
		Assert.Equal(1, User.stageData[0].On);
		Assert.Equal(0, User.stageData[1].On);
		Scene.Run(0.2f); // waitTime (1 s) passed
		Assert.True(StartScene.startButton.activeSelf);
		Assert.True(StartScene.titleSound.isPlaying);
		Assert.Equal(0, Engine.LoadedLevel);
		// Not signed in until the automatic start.
		Assert.False(Social.localUser.authenticated);

		Scene.Run(2.5f); // autoLoadTime (3 s): sign-in, then LoadLevelAsync("main")
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, Engine.LoadedLevel);
		// A destroyed Unity object compares equal to null, which is how the title's unload shows
		// here.
		Assert.True(title == null); // the title is gone with its scene
		Assert.Equal("main", GameControl.Instance.fsm.ActiveStateName); // the managers live on
		Assert.Equal("korean", SettingData.Instance.language);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsAreSavedAndComeBackOnTheNextStart()
	{
		StartScene.Launch();
		ToMainMenu();
		Assert.Equal(1f, StartScene.Music.volume);
		var set = SettingData.Instance;
		set.musicVolume = 0;
		set.effectVolume = 0.5f;
		set.sensitive = 1.6f;
		set.controlSideType = 1;
		StartScene.LanguageDialog().ButtonAct_Lan("german"); // saves the settings
		set.CheckAttendanceDay(); // the first attendance: today, saved encrypted
		Application.Quit();
		// Today's date in plain text must not appear in the saved preferences file.
		Assert.DoesNotContain(DateTime.Today.ToString(), File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));

		StartScene.Launch(SystemLanguage.Korean); // a saved language wins over the system's
		Assert.Equal("german", Localization.language);
		set = SettingData.Instance;
		Assert.Equal((0f, 0.5f, 1.6f, 1, "german"), (set.musicVolume, set.effectVolume, set.sensitive, set.controlSideType, set.language));
		// The attendance day comes back in the round-trip "o" format.
		Assert.Equal(DateTime.Today.ToString("o"), set.lastAttendanceDay);
		ToMainMenu();
		Assert.True(StartScene.Music.isPlaying);
		Assert.Equal(0f, StartScene.Music.volume); // music volume 0: the menu music is silent
		GameControl.PauseGame();
		GameControl.ResumeGame();
		Assert.Equal(0f, StartScene.Music.volume); // and stays so after a pause
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ProgressIsSavedAndComesBackAlsoFromTheBackup()
	{
		StartScene.Launch();
		Scene.Run(0.1f);
		User.Coin = 1200;
		User.Wing = 30;
		User.Laststage = 4;
		User.buyPlaneData[3].Plane = 1;
		User.buyPlaneData[3].Primaryweaponlv = 5;
		User.buyPlaneData[3].Secondlyweaponlv = 2;
		User.stageData[4].On = 1;
		User.stageData[3].score = 9000;
		// Two saves with different coins and score, 1200/9000 and then 1500/9900, so the latest
		// save and the backup can be told apart.
		SaveDataManager.Instance.SaveUserData();
		User.Coin = 1500;
		User.stageData[3].score = 9900;
		SaveDataManager.Instance.SaveUserData(); // the first save becomes the backup
		Application.Quit();

		StartScene.Launch();
		Scene.Run(0.1f);
		// A normal restart loads the latest save.
		Assert.Equal((1500, 30, 4, 9900, 1), (User.Coin, User.Wing, User.Laststage, User.stageData[3].score, User.stageData[4].On));
		Assert.Equal((1, 5, 2), (User.buyPlaneData[3].Plane, User.buyPlaneData[3].Primaryweaponlv, User.buyPlaneData[3].Secondlyweaponlv));
		// Stage 5 was never unlocked.
		Assert.Equal(0, User.stageData[5].On);

		File.WriteAllBytes(Path.Combine(dir, "userData.bytes"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }); // damaged
		StartScene.Launch();
		Scene.Run(0.1f);
		// With the main file unreadable, the backup's values come back: 1200 coins and score 9000.
		// Fields that were equal in both saves stay the same.
		Assert.Equal((1200, 30, 4, 9000, 1), (User.Coin, User.Wing, User.Laststage, User.stageData[3].score, User.stageData[4].On));
		Assert.Equal(5, User.buyPlaneData[3].Primaryweaponlv);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnUpdateOfADictionaryBodyAddsAndDropsKeysAsItsVersionAdvances()
	{
		// Old body at 1.0: player {coin 5, old 1} and a table "gone". New template at 2.0: player
		// {coin 0, wing 0}.
		var saved = new DCFileData(new Version(1, 0), "userData", DCFileVersionControlType.update, new Dictionary<string, Hashtable> { ["player"] = new Hashtable { ["coin"] = 5, ["old"] = 1 }, ["gone"] = new Hashtable() });
		saved.versionControl(new DCFileData(new Version(2, 0), "userData", DCFileVersionControlType.update, new Dictionary<string, Hashtable> { ["player"] = new Hashtable { ["coin"] = 0, ["wing"] = 0 } }));
		var body = (Dictionary<string, Hashtable>)saved.FileBody;
		Assert.Equal(new[] { "player" }, body.Keys);
		// Coin keeps its saved 5, wing takes the template's 0, and old is removed.
		Assert.Equal((5, 0, false), ((int)body["player"]["coin"], (int)body["player"]["wing"], body["player"].ContainsKey("old")));
		Assert.Equal(new Version(2, 0), saved.version);
	}

	[Fact]
	public void AUsersFileReadsBackAndExportsWhole()
	{
		// The user id is set for this test only, and finally restores it even when an assert
		// fails.
		DCFileManager.userID = "u7";
		try
		{
			DCFileManager.writeFileData("extra", new DCFileData("extra", "saved"));
			Assert.Equal("saved", DCFileManager.readFileBody("extra")); // from the cache
			// Replacing the private static fileCache with an empty table makes the next read go to
			// disk.
			typeof(DCFileManager).GetField("fileCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new Hashtable());
			Assert.Equal("saved", DCFileManager.readFileBody("extra")); // from the file
			// The exported bytes are written to a path of their own and read back with
			// readDCFileBody.
			File.WriteAllBytes(Path.Combine(dir, "exported.bytes"), DCFileManager.ObjectToByteArray("extra"));
			Assert.Equal("saved", DCFileManager.readDCFileBody(Path.Combine(dir, "exported.bytes")));
		}
		finally { DCFileManager.userID = string.Empty; }
	}

	[Fact]
	public void TheFirstRunGiftGrantsFiftyWingsOnceThroughTheFirstButton()
	{
		StartScene.Launch();
		ToMainMenu();
		Assert.Equal(Localization.Get("gift"), StartScene.Dialog.messageText.text);
		Engine.SetKey(KeyCode.Escape, true); // the back key closes it without the gift
		Engine.Step(0.02f);
		Engine.SetKey(KeyCode.Escape, false);
		Scene.Run(0.1f);
		Assert.Null(StartScene.Dialog);
		// Closing without the gift leaves wings and first at 0, so the gift is offered again.
		Assert.Equal((0, 0), (User.Wing, User.first));
		Application.Quit();

		StartScene.Launch(); // offered again
		ToMainMenu();
		// Button 0 accepts the gift.
		StartScene.Dialog.GetComponent<DlgButtonUI>().ButtonActSelect(0);
		Assert.Equal((50, 1), (User.Wing, User.first));
		Scene.Run(0.1f);
		Application.Quit();

		StartScene.Launch(); // saved, and not offered again
		ToMainMenu();
		Assert.Null(StartScene.Dialog);
		Assert.Equal((50, 1), (User.Wing, User.first));
		Assert.Empty(Engine.Errors);
	}
}
