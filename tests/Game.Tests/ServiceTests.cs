/*
 * Tests the game's use of outside services against the simulated SDKs and local sockets:
 * achievements and sign-in on the social platform, cloud save, rewarded videos, banners and
 * interstitials, and network time. Helpers build only the managers each test needs, such as
 * settings, save data loaded through SaveDataManager, a provider of named inactive objects, a
 * toaster for messages and the Play Games options panel. The SDKs keep their state for the whole
 * process, so the constructor resets static caches and Dispose drops ad listeners and reactivates
 * Play Games after every test. Console output is captured to compare what an SDK logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests : IDisposable
{
	/// <summary>
	/// Every member, static or instance, public or not, for the reflection below.
	/// </summary>
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
	/// <summary>
	/// Three ids per counter, in the order the counter passes them; the tests compare report calls
	/// against these arrays.
	/// </summary>
	static readonly string[] VideoIds = { "CgkIg92ttsEVEAIQFQ", "CgkIg92ttsEVEAIQFg", "CgkIg92ttsEVEAIQFw" };
	static readonly string[] PresentIds = { "CgkIg92ttsEVEAIQGA", "CgkIg92ttsEVEAIQGQ", "CgkIg92ttsEVEAIQGg" };
	const string TutorialId = "ACHIEVEMENT_ID_TUTORIAL";

	public ServiceTests()
	{
		Scene.Fresh();
		StartFlag.isStart = true;
		GameControl.adPause = false;
		GameControl.pauseDepth = 0;
		Localization.language = "english";
		// The file manager's static cache is replaced so that a save from an earlier test is not
		// read back from memory.
		typeof(DCFileManager).GetField("fileCache", All).SetValue(null, new Hashtable());
		// The service as LoadScene sets it up, for a new player who has not signed in.
		PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build());
		// Dispose also runs here, so a test starts clean even if the previous one left listeners
		// behind.
		Dispose();
	}

	/// <summary>The SDKs live as long as the process: drops the ad listeners of this scene's handlers
	/// and puts the Play Games service back.</summary>
	public void Dispose()
	{
		// The video ad singleton's listeners are instance fields, while Vungle's are static, hence
		// the null target.
		Unhook(typeof(RewardBasedVideoAd), RewardBasedVideoAd.Instance);
		Unhook(typeof(Vungle), null);
		// Puts Play Games back as Social.Active after tests that swap in a Recording service.
		PlayGamesPlatform.Activate();
	}

	static void Unhook(Type t, object target)
	{
		// Clears every delegate field of t, static fields when target is null and instance fields
		// otherwise; event backing fields are delegate fields too, so every subscriber goes.
		foreach (var f in t.GetFields(All).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && f.IsStatic == (target == null)))
			f.SetValue(target, null);
	}

	/// <summary>The local service, recording what the game asks of it.</summary>
	class Recording : Local, ISocialPlatform
	{
		public readonly List<string> calls = new List<string>();
		public bool down; // reports fail
		/// <summary>
		/// Only calls made through ISocialPlatform, as Social makes them, are recorded; the setup
		/// helper calls Local directly, so its reports stay out of calls.
		/// </summary>
		void ISocialPlatform.ReportProgress(string id, double progress, Action<bool> callback)
		{
			calls.Add(id);
			// A down service answers false without storing the progress.
			if (down) callback(false);
			else ReportProgress(id, progress, callback);
		}
		void ISocialPlatform.ShowAchievementsUI() => calls.Add("achievements UI");
		void ISocialPlatform.ShowLeaderboardUI() => calls.Add("leaderboard UI");
	}

	/// <summary>Signs in and sets up the game's achievements on the service: those in locked known
	/// and not yet unlocked (as the console lists them), those in done unlocked.</summary>
	static void Achievements(Local service, string[] locked, params string[] done)
	{
		service.localUser.Authenticate(null);
		// Progress 0 lists an id as known and locked, and 100 marks it done.
		foreach (var id in locked) service.ReportProgress(id, 0, null);
		foreach (var id in done) service.ReportProgress(id, 100, null);
	}

	static bool Unlocked(string id)
	{
		bool found = false;
		// Gives false unless LoadAchievements calls back before it returns.
		Social.LoadAchievements(list => found = list.Any(a => a.id == id && a.completed));
		return found;
	}

	/// <summary>Settings with sound off (no sound bank in these scenes).</summary>
	static SettingData Settings()
	{
		var s = Scene.Add<SettingData>("settings");
		s.effectVolume = 0;
		return s;
	}

	static UserData Data()
	{
		Scene.Add<DataClass>("data", d => d.gameData = new GameData());
		Scene.Add<SaveDataManager>("saveData");
		// LoadData fills DataClass.Instance, whose userData is returned.
		SaveDataManager.Instance.LoadData();
		return DataClass.Instance.userData;
	}

	/// <summary>The named scene objects, inactive.</summary>
	static void Provider(params string[] names) =>
		Scene.Add<GameObjectProvider>("provider", p => p.objects = names.Select(n => { var g = new GameObject(n); g.SetActive(false); return g; }).ToArray());

	static void Toaster()
	{
		// The toast template is a prefab whose text the toaster fills; Toasts reads every copy in
		// the scene.
		var msg = Engine.MakePrefab(new GameObject("msg")).AddComponent<MsgSimpleText>();
		msg.msgText = msg.gameObject.AddComponent<Text>();
		Scene.Add<ToasterMessage>("toaster", t =>
		{
			t.storeAnchor = new GameObject("store").transform;
			t.displayAnchor = new GameObject("display").transform;
			t.simpleMsgObj = msg.gameObject;
			t.anim = t.gameObject.AddComponent<Animator>();
		});
	}

	static string[] Toasts() => Object.FindObjectsOfType<MsgSimpleText>().Select(m => m.msgText.text).ToArray();

	static GooglePlayUI PlayUI() => Scene.Add<GooglePlayUI>("googlePlay", g => g.googleLoginText = new GameObject("label").AddComponent<Text>());

	[Fact]
	public void OptionsToggleSignsInListingAchievementsThenSignsOut()
	{
		// Signs in so the video achievements are listed, then signs out so that AchievementHandler
		// starts signed out.
		var play = PlayGamesPlatform.Instance;
		Achievements(play, VideoIds);
		play.SignOut();
		var settings = Settings();
		Scene.Add<AchievementHandler>("achievements"); // lists nothing at start while signed out
		var ui = PlayUI();
		Engine.Step(0.02f);
		Assert.Equal("Sign in", ui.googleLoginText.text);

		ui.ButtonAct_Authenticate();
		Assert.False(Social.localUser.authenticated); // the request waits 0.2 s
		Scene.Run(0.3f);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("Sign out", ui.googleLoginText.text);
		// A count of 1 passes the first video threshold, so its achievement unlocks.
		settings.VideoCount = 1; // the list loaded at sign-in knows it is locked
		Assert.True(Unlocked(VideoIds[0]));

		ui.ButtonAct_Authenticate();
		Assert.False(Social.localUser.authenticated);
		Assert.Equal("Sign in", ui.googleLoginText.text);
		// signed in elsewhere (the title screen) while the options were closed: reopened, they say so
		ui.gameObject.SetActive(false);
		Social.localUser.Authenticate(null);
		ui.gameObject.SetActive(true);
		Assert.Equal("Sign out", ui.googleLoginText.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AchievementsUnlockOnceWhenTheirCountersPass()
	{
		var service = new Recording();
		Social.Active = service;
		// All video ids, the second and third present ids and the tutorial id are listed as
		// locked, and the first present id is already done.
		Achievements(service, VideoIds.Concat(PresentIds.Skip(1)).Append(TutorialId).ToArray(), PresentIds[0]);
		var settings = Settings();
		Data();
		Scene.Add<AchievementHandler>("achievements");
		var tutorial = Scene.Add<TutorialControl>("tutorial");
		settings.VideoCount = 1; // before the list has loaded: skipped
		Engine.Step(0.02f);
		Assert.Empty(service.calls);

		// After the first frame the list is loaded: by a count of 2 the first id has been reported
		// once, and 10, 100 and 150 bring the other two with no repeats.
		settings.VideoCount = 1;
		settings.VideoCount = 2;
		Assert.Equal(new[] { VideoIds[0] }, service.calls);
		settings.VideoCount = 10;
		settings.VideoCount = 100;
		settings.VideoCount = 150;
		Assert.Equal(VideoIds, service.calls);
		service.calls.Clear();
		settings.PresentCount = 10; // the first was unlocked before: the loaded list says so
		Assert.Equal(new[] { PresentIds[1] }, service.calls);
		// The count is stored whatever gets reported.
		Assert.Equal(10, settings.PresentCount);

		service.calls.Clear();
		// Ending the tutorial reports its id, saves step 1 and hides the tutorial object.
		tutorial.TutorialEnd();
		Assert.Equal(new[] { TutorialId }, service.calls);
		Assert.Equal(1, settings.tutorialStep);
		Assert.False(tutorial.gameObject.activeSelf);
		Assert.True(Unlocked(TutorialId));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFailedReportIsTriedAgain()
	{
		var service = new Recording();
		Social.Active = service;
		Achievements(service, VideoIds);
		var settings = Settings();
		Scene.Add<AchievementHandler>("achievements");
		Engine.Step(0.02f);
		service.down = true;
		// A failed report is not remembered as done, so the next set of the same count reports
		// again; once it succeeds, the third set sends nothing.
		settings.VideoCount = 1;
		service.down = false;
		settings.VideoCount = 1;
		settings.VideoCount = 1;
		Assert.Equal(new[] { VideoIds[0], VideoIds[0] }, service.calls);
		Assert.True(Unlocked(VideoIds[0]));
	}

	[Fact]
	public void LeaderboardAndAchievementScreensOpenOnceSignedIn()
	{
		var service = new Recording();
		Social.Active = service;
		Scene.Add<AchievementHandler>("achievements");
		var ui = PlayUI();
		Engine.Step(0.02f);

		// While signed out, the first tap signs in and opens the screen after the 0.2 s wait.
		ui.ButtonAct_ShowLeaderboardUI();
		ui.ButtonAct_ShowLeaderboardUI(); // a second tap during the wait is ignored
		Assert.Empty(service.calls);
		Scene.Run(0.3f);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(new[] { "leaderboard UI" }, service.calls);

		ui.ButtonAct_ShowAchievementsUI();
		Scene.Run(0.3f);
		Assert.Equal(new[] { "leaderboard UI", "achievements UI" }, service.calls);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloudSaveThenLoadBringsThePlayersDataBack()
	{
		// The saved game file is written under the app's data folder.
		var dir = Application.persistentDataPath;
		var user = Data();
		var settings = Settings();
		Provider("cover");
		Toaster();
		var ui = PlayUI();
		var cover = GameObjectProvider.Instance.GetObject("cover");
		user.Coin = 1234;
		user.Wing = 56;
		user.stageData[3].score = 7890;
		settings.TotalPlayTime = 3725;

		// The cover object is shown while the save is in progress and hidden once it finishes.
		ui.ButtonAct_cloudSave();
		Assert.True(cover.activeSelf);
		Scene.Run(0.3f);
		Assert.True(Social.localUser.authenticated); // signed in on the way
		Assert.False(cover.activeSelf);
		Assert.Single(Directory.GetFiles(Path.Combine(dir, "SavedGames"), "*.save"));
		Assert.Contains("Saved to the cloud.", Toasts());

		user.Coin = 1;
		user.Wing = 2;
		user.stageData[3].score = 3;
		settings.TotalPlayTime = 4;
		ui.ButtonAct_cloudLoad();
		Assert.True(cover.activeSelf);
		Scene.Run(0.3f);
		Assert.False(cover.activeSelf);
		Assert.Contains("Loaded from the cloud.", Toasts());
		Assert.Equal((1234, 56, 7890), (DataClass.Instance.userData.Coin, DataClass.Instance.userData.Wing, DataClass.Instance.userData.stageData[3].score));
		Assert.Equal(3725, settings.TotalPlayTime);

		// written to the device too: a fresh start reads it
		typeof(DCFileManager).GetField("fileCache", All).SetValue(null, new Hashtable());
		SaveDataManager.Instance.LoadData();
		Assert.Equal(1234, DataClass.Instance.userData.Coin);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloudLoadWithoutASavedGameChangesNothing()
	{
		var user = Data();
		Settings();
		Provider("cover");
		Toaster();
		var ui = PlayUI();
		user.Coin = 77;
		ui.ButtonAct_cloudLoad();
		Scene.Run(0.3f);
		// Without a saved game the cover still closes and the toast says so.
		Assert.False(GameObjectProvider.Instance.GetObject("cover").activeSelf);
		Assert.Contains("No cloud save found.", Toasts());
		Assert.Equal(77, DataClass.Instance.userData.Coin);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Fills a panel's empty widget fields with new objects, as its prefab would.</summary>
	static void Widgets(object panel)
	{
		// Fills only public instance fields that are still null: GameObject and Transform fields
		// get a new object, Text, Button and DCCostControl fields a new component, and a
		// DCCostControl gets its own fields filled the same way.
		foreach (var f in panel.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(panel) == null))
		{
			if (f.FieldType == typeof(GameObject)) f.SetValue(panel, new GameObject(f.Name));
			else if (f.FieldType == typeof(Transform)) f.SetValue(panel, new GameObject(f.Name).transform);
			else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Button) || f.FieldType == typeof(DCCostControl))
			{
				var c = new GameObject(f.Name).AddComponent(f.FieldType);
				if (c is DCCostControl) Widgets(c);
				f.SetValue(panel, c);
			}
		}
	}

	static GameObject ItemDialog(string name)
	{
		var dlg = Engine.MakePrefab(new GameObject(name));
		// The amount text sits on the dialog object itself.
		dlg.AddComponent<DlgItemGet>().amountText = dlg.AddComponent<Text>();
		dlg.AddComponent<DlgButtonUI>();
		return dlg;
	}

	static void CloseDialogs()
	{
		// Presses button 0 on every open dialog, which pays out the items of the reward dialogs.
		foreach (var d in Object.FindObjectsOfType<DlgButtonUI>()) d.ButtonActSelect(0);
	}

	[Fact]
	public void EachRewardedVideoPaysOncePerWatchedAd()
	{
		// The coin panel opens before the data, so it skips its plane preview: only its ad button is used here.
		var coinPanel = Scene.Add<SecondaryWeaponUI>("secondaryWeapon", Widgets);
		var user = Data();
		Settings();
		Provider();
		// Shield and both resurrections cost 100 coins each, through one shared DCCost.
		Scene.Add<AppData>("appData", a => a.shieldCost = a.resurrection1Cost = a.resurrection2Cost = new DCCost(DCCostType.coin, 100));
		var ga = Engine.MakePrefab(new GameObject("ga")).AddComponent<GoogleAnalyticsV3>();
		Scene.Add<GameControl>("gameControl", g => g.googleAnalytics = ga);
		// One item-get dialog prefab per reward kind, named dlg-itemGet-<kind>.
		Scene.Add<PrefabProvider>("prefabs", p => p.prefabs = new[] { "shield", "resurrection", "coin" }.Select(n => ItemDialog("dlg-itemGet-" + n)).ToArray());
		Scene.Add<UnityAdsHandler>("unityAds");
		Scene.Add<AdmobHandler>("admob");
		Scene.Add<VungleHandler>("vungle");
		var panel = Scene.Add<ProtectItemUI>("protectItem", Widgets);
		// One frame so that the ad handlers start.
		Engine.Step(0.02f);
		int shield = user.Shield, resurrection = user.Resurrection, coin = user.Coin;

		var analytics = Logged(() =>
		{
			panel.ButtonAct_AdsShield(); // Unity Ads
			panel.ButtonAct_AdsShield(); // tapped again while the video starts
			Scene.Run(0.3f);
			// +5 shields for one video, not 10, because the second tap was ignored.
			Assert.Equal(shield + 5, user.Shield);
			panel.ButtonAct_AdsResurrection(); // AdMob
			panel.ButtonAct_AdsResurrection();
			Scene.Run(0.3f);
			Assert.Equal(resurrection + 1, user.Resurrection);
		}, "[Analytics]");
		// Only lines starting with the analytics tag are kept, so this is the record of the two
		// rewards.
		Assert.Equal("[Analytics] event item/adsBuy/shield = 5\n[Analytics] event item/adsBuy/resurrection = 1", analytics);
		coinPanel.ButtonAct_AdsReward(); // Vungle
		coinPanel.ButtonAct_AdsReward();
		Scene.Run(0.3f);
		Assert.Equal(coin, user.Coin); // paid when the reward dialog closes
		CloseDialogs();
		Scene.Run(0.1f);
		// Closing the coin dialog pays 500.
		Assert.Equal(coin + 500, user.Coin);

		// each ad waits out its cooldown: no second video now
		panel.ButtonAct_AdsShield();
		panel.ButtonAct_AdsResurrection();
		coinPanel.ButtonAct_AdsReward();
		Scene.Run(0.3f);
		CloseDialogs();
		Assert.Equal((shield + 5, resurrection + 1, coin + 500), (user.Shield, user.Resurrection, user.Coin));
		// and the rewards were saved
		typeof(DCFileManager).GetField("fileCache", All).SetValue(null, new Hashtable());
		SaveDataManager.Instance.LoadData();
		Assert.Equal((shield + 5, resurrection + 1, coin + 500), (DataClass.Instance.userData.Shield, DataClass.Instance.userData.Resurrection, DataClass.Instance.userData.Coin));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>What one SDK (AdMob by default) logged while act ran.</summary>
	static string Logged(Action act, string sdk = "[AdMob]")
	{
		var was = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(was); }
		// Splits the output on \n, keeps only the lines that start with the SDK tag, strips fixed
		// pieces so the expected strings stay short, trims each line and joins them with \n.
		return string.Join("\n", log.ToString().Split('\n').Where(l => l.StartsWith(sdk)).Select(l => l.Replace("smart banner ", "").Replace(" (YOUR_ADMOB_BANNER_ID)", "").Replace("YOUR_ADMOB_", "").Trim()));
	}

	[Fact]
	public void BannersAndInterstitialsFollowGameControlUntilNoAdsIsOwned()
	{
		var user = Data();
		Settings();
		Provider("dlg-inGameExit");
		var ga = Engine.MakePrefab(new GameObject("ga")).AddComponent<GoogleAnalyticsV3>();
		var game = Scene.Add<GameControl>("gameControl", g => g.googleAnalytics = ga);
		Scene.Add<AdmobHandler>("admob");
		// 4 s of frames get past the 3 s guard on the return from background checked below.
		Scene.Run(4f);

		// The preload shows and then hides the top banner, leaving it loaded; switching position
		// hides one banner before showing the other.
		Assert.Equal("[AdMob] banner at Top loaded, shown\n[AdMob] banner at Top hidden", Logged(game.PreloadingBanner));
		Assert.Equal("[AdMob] banner at Top shown", Logged(game.ShowBanner));
		Assert.Equal("[AdMob] banner at Top hidden\n[AdMob] banner at Bottom loaded, shown", Logged(game.ShowBannerBottom));
		Assert.Equal("[AdMob] banner at Bottom hidden\n[AdMob] banner at Top shown", Logged(game.ShowBanner));
		Assert.Equal("[AdMob] banner at Top hidden\n[AdMob] banner at Bottom hidden", Logged(game.HideAllBanner));
		Assert.Equal("", Logged(game.ShowInterstitial)); // none loaded yet: only requested
		Assert.Equal("[AdMob] interstitial INTERSTITIAL_ID shown and closed", Logged(game.ShowInterstitial));
		Assert.Equal("[AdMob] interstitial INTERSTITIAL_ID shown and closed", Logged(game.ShowInterstitial)); // the closed one was replaced

		// Back from the ad: no exit dialog. Back from anything else: the dialog.
		var exit = GameObjectProvider.Instance.GetObject("dlg-inGameExit");
		Engine.ApplicationPause(false);
		Assert.False(exit.activeSelf);
		Engine.ApplicationPause(false);
		Assert.True(exit.activeSelf);

		// With no-ads owned, the banners are destroyed, and every later banner or interstitial
		// call logs nothing and sets no ad pause.
		user.banner = 1; // no-ads owned
		Assert.Equal("[AdMob] banner at Top destroyed\n[AdMob] banner at Bottom destroyed", Logged(game.DestroyBanner));
		Assert.Equal("", Logged(() => { game.ShowBanner(); game.ShowBannerBottom(); game.PreloadingBanner(); game.RequestInterstitial(); game.ShowInterstitial(); }));
		Assert.False(GameControl.adPause);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NetworkTimeComesFromTheTimeServer()
	{
		using var server = new TimeServer();
		server.Start();
		var text = AskTime(server.Url);
		Assert.StartsWith(" > now : ", text);
		// The text after the 9-character prefix, up to the first newline, must parse as a time
		// within a few seconds of now.
		var shown = DateTime.Parse(text.Substring(9, text.IndexOf('\n') - 9));
		Assert.InRange((DateTime.Now - shown).TotalSeconds, -2, 5);
		Assert.True(NTPTime.Instance.isReady);
	}

	[Fact]
	public void NetworkTimeFallsBackToTheDeviceClock()
	{
		// Binding port 0 and stopping at once gives a port with nothing listening, so the request
		// is refused.
		var closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Assert.StartsWith("X now : ", AskTime("http://127.0.0.1:" + port + "/"));

		// a server that takes the request and never answers: given up after 5 s of frames
		using var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		// No real sleep: the give-up is timed by frames, and 5 s is 100 frames of 0.05 s, well
		// inside the 400-frame limit.
		var text = AskTime("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", realWait: false);
		Assert.StartsWith("X now : ", text);
		var shown = DateTime.Parse(text.Substring(8, text.IndexOf('\n') - 8));
		Assert.InRange((DateTime.Now - shown).TotalSeconds, -2, 5);

		// a server that answers without a time
		using var noTime = new TcpListener(IPAddress.Loopback, 0);
		noTime.Start();
		// Reads the request headers up to the blank line, then answers 200 with a 22-byte body
		// that carries no time, and closes.
		_ = System.Threading.Tasks.Task.Run(() =>
		{
			using var client = noTime.AcceptTcpClient();
			var stream = client.GetStream();
			var reader = new StreamReader(stream);
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			var reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 22\r\nConnection: close\r\n\r\n<timestamp delay=\"0\"/>");
			stream.Write(reply, 0, reply.Length);
		});
		Assert.StartsWith("X now : ", AskTime("http://127.0.0.1:" + ((IPEndPoint)noTime.LocalEndpoint).Port + "/"));
		// isReady is true even when the time came from the device clock.
		Assert.True(NTPTime.Instance.isReady);
	}

	/// <summary>Presses NTPTimeTest's button with http_proxy at proxy, runs frames until the answer
	/// is shown (in step with the clock when realWait), and gives the shown text.</summary>
	static string AskTime(string proxy, bool realWait = true)
	{
		// Each call starts a new scene holding only NTPTime and its test panel.
		Scene.Fresh();
		StartFlag.isStart = true;
		Scene.Add<NTPTime>("ntp");
		var test = Scene.Add<NTPTimeTest>("ntpTest", t => t.timeText = new GameObject("time").AddComponent<Text>());
		string was = Environment.GetEnvironmentVariable("http_proxy");
		// The request goes through http_proxy, so pointing it at a local URL sends the time
		// request there; the old value is put back even on failure.
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		try
		{
			test.ButtonAct_GetTime();
			// At most 400 frames of 0.05 s (20 s of game time); with realWait each frame also
			// sleeps 50 ms, so network replies have real time to arrive.
			for (int i = 0; i < 400 && string.IsNullOrEmpty(test.timeText.text); i++)
			{
				Engine.Step(0.05f);
				if (realWait) System.Threading.Thread.Sleep(50);
			}
		}
		finally { Environment.SetEnvironmentVariable("http_proxy", was); }
		Assert.Empty(Engine.Errors);
		return test.timeText.text;
	}
}
