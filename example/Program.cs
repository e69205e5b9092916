// The engine's part for the game's start, as the Unity player would play it: builds the first scene
// as the editor holds it, registers the next scene, loads scene 0 and runs frames (50 a second) for
// the given seconds of game time or until Application.Quit. The game's log (Debug.Log) goes to
// standard output. Usage: dotnet run --project example [seconds]   (default 10)
using System;
using System.Globalization;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	const float dt = 0.02f;
	static GameObject touchToStart;

	/// <summary>PlayMaker's "Call Method" / "Send Event" actions as the graphs use them.</summary>
	class Call : FsmStateAction
	{
		readonly Action action;
		public Call(Action action) { this.action = action; }
		public override void OnEnter() { action(); Finish(); }
	}

	static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		Console.WriteLine("[example] data folder: " + Application.persistentDataPath);
		Engine.Reset();
		Engine.RegisterScene(0, "title", Title);
		Engine.RegisterScene(1, "main", MainMenu);
		Engine.LoadScene(0);

		float tapAt = -1;
		int level = Engine.LoadedLevel;
		bool shown = false;
		for (int frame = 0; frame < Math.Round(seconds / dt) && !Engine.QuitRequested; frame++)
		{
			Engine.Step(dt);
			if (!shown && touchToStart != null && touchToStart.activeSelf)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[example] {0:0.00} s: the title shows its start button", Time.time));
			shown |= touchToStart != null && touchToStart.activeSelf;
			if (Engine.LoadedLevel != level)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[example] {0:0.00} s: scene {1} loaded", Time.time, level = Engine.LoadedLevel));
			// The player taps the first button of a dialog a second after it shows (the button's
			// onClick calls DlgButtonUI.ButtonActSelect(0)).
			var over = GameObject.FindGameObjectWithTag("UIAnchorOver");
			var dlg = over == null ? null : over.GetComponentInChildren<Dialogue>();
			if (dlg == null) tapAt = -1;
			else if (tapAt < 0) tapAt = Time.time + 1;
			else if (Time.time >= tapAt)
			{
				Console.WriteLine("[example] the player taps \"" + dlg.button0Text.text + "\" on \"" + dlg.messageText.text + "\"");
				dlg.GetComponent<DlgButtonUI>().ButtonActSelect(0);
				tapAt = float.MaxValue;
			}
		}
		bool quit = Engine.QuitRequested;
		if (!quit) Application.Quit(); // the app is closed: OnApplicationQuit, PlayerPrefs written

		var user = DataClass.Instance != null ? DataClass.Instance.userData : null;
		var set = SettingData.Instance;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
			"[example] {0:0.00} s, scene {1}, {2}; coins {3}, wings {4}, gift taken {5}, last stage {6}; language {7}, music {8}, effects {9}; {10} script errors",
			Time.time, Engine.LoadedLevel, quit ? "quit by the game" : "closed",
			user?.Coin, user?.Wing, user?.first, user?.Laststage, set?.language, set?.musicVolume, set?.effectVolume, Engine.Errors.Count));
		return Engine.Errors.Count == 0 ? 0 : 1;
	}

	/// <summary>An object built inactive, its component filled as the inspector would, then activated.
	/// keep: it carries DCPersist, as the start scene's managers do.</summary>
	static T Obj<T>(string name, Action<T> fill = null, bool keep = false) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (keep) go.AddComponent<DCPersist>();
		var c = go.AddComponent<T>();
		fill?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	static GameObject Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>Scene 0: the start flag, the managers kept for the whole run, and the title screen.</summary>
	static void Title()
	{
		Obj<StartFlag>("StartFlag");
		Obj<SettingData>("SettingData", null, true);
		Obj<DataClass>("DataClass", d => d.gameData = new GameData(), true);
		Obj<AppData>("AppData", null, true);
		var analytics = Engine.MakePrefab(new GameObject("GAv3")).AddComponent<GoogleAnalyticsV3>();
		Obj<GameControl>("GameControl", g =>
		{
			g.googleAnalytics = analytics;
			g.fsm = g.gameObject.AddComponent<PlayMakerFSM>();
			var music = new PMBattleMusicPlay { musicSource = new[] { new AudioClip("bgm-menu", 90f) }, volume = 1f };
			g.fsm.Fsm.AddState("title")
				.AddState("main", music, new Call(() => AppData.Instance.CheckFirst()))
				.AddTransition("title", "MAIN", "main");
		}, true);
		Obj<SaveDataManager>("SaveDataManager", null, true);
		Obj<AudioProvider>("AudioProvider", a => a.audioData = new DCAudioData[0], true);
		var flower = Sprite.Create(new Texture2D(64, 64) { name = "flower" }, new Rect(0, 0, 64, 64), Vector2.zero, 100f);
		Obj<SpriteProvider>("SpriteProvider", s => s.preparedSprite = new[] { flower }, true);
		Obj<AdmobHandler>("AdmobHandler", null, true);
		Obj<PurchaseHandler>("PurchaseHandler", p => p.price = new string[4], true);
		Obj<AchievementHandler>("AchievementHandler", null, true);

		var canvas = new GameObject("Canvas").transform;
		touchToStart = Child("touchToStart", canvas);
		var loading = Child("loading", canvas);
		Obj<LoadScene>("LoadScene", l =>
		{
			l.sceneName = "main";
			l.gaugeObj = Child("gauge", canvas);
			l.effect = Child("effect", canvas);
			l.titleObj = Child("title", canvas);
			var dlg = Child("dlg", canvas);
			dlg.SetActive(false);
			l.dlg = dlg.AddComponent<Dialogue>();
			var tab = l.gameObject.AddComponent<DCTabSelect>();
			tab.tabs = new[] { touchToStart, loading };
			tab.tabLength = 2;
			l.interect = tab;
			l.audio = l.gameObject.AddComponent<AudioSource>();
			l.audio.playOnAwake = false;
			l.audio.clip = new AudioClip("title-on", 1f);
		});
	}

	/// <summary>Scene 1: the main menu's anchors and registries; on start its graph tells GameControl's
	/// graph that the main menu is up.</summary>
	static void MainMenu()
	{
		new GameObject("UIAnchor") { tag = "UIAnchor" };
		new GameObject("UIAnchorOver") { tag = "UIAnchorOver" };
		Obj<GameObjectProvider>("GameObjectProvider", p => p.objects = new GameObject[0]);
		var dlg = Engine.MakePrefab(new GameObject("dlg"));
		dlg.tag = "UIInstance";
		var d = dlg.AddComponent<Dialogue>();
		d.messageText = Child("message", dlg.transform).AddComponent<Text>();
		d.button0Text = Child("button0", dlg.transform).AddComponent<Text>();
		dlg.AddComponent<DlgButtonUI>();
		Obj<PrefabProvider>("PrefabProvider", p => p.prefabs = new[] { dlg });
		Obj<PlayMakerFSM>("mainMenu", f => f.Fsm.AddState("enter", new Call(() => GameControl.Instance.fsm.SendEvent("MAIN"))));
	}
}
