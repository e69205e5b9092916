using System;
using System.Collections;
using System.Reflection;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;

// The start scene (0, "title") and the main menu (1, "main") as the editor holds them, with what
// the start's jobs need (example/Program.cs builds the same for the example run).
static class StartScene
{
	/// <summary>PlayMaker's "Call Method" / "Send Event" actions.</summary>
	class Call : FsmStateAction
	{
		readonly Action action;
		public Call(Action action) { this.action = action; }
		public override void OnEnter() { action(); Finish(); }
	}

	public static GameObject startButton;
	public static AudioSource titleSound;

	/// <summary>A launch of the app on this machine's data (PlayerPrefs and save files of the
	/// persistent folder): the world emptied as at a new process, then scene 0 loaded.</summary>
	public static LoadScene Launch(SystemLanguage language = SystemLanguage.English)
	{
		Engine.Reset();
		Engine.SetSystemLanguage(language);
		StartFlag.isStart = false;
		GameControl.pauseDepth = 0;
		typeof(DCFileManager).GetField("fileCache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Hashtable());
		Engine.RegisterScene(0, "title", Title);
		Engine.RegisterScene(1, "main", MainMenu);
		Engine.LoadScene(0);
		return UnityEngine.Object.FindObjectOfType<LoadScene>();
	}

	/// <summary>The main menu's music (MusicManager's source).</summary>
	public static AudioSource Music => GameObject.Find("MusicManager").GetComponent<AudioSource>();

	/// <summary>The dialog open under the overlay anchor, if any.</summary>
	public static Dialogue Dialog => GameObject.FindGameObjectWithTag("UIAnchorOver").GetComponentInChildren<Dialogue>();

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

		var canvas = new GameObject("Canvas").transform;
		startButton = Child("touchToStart", canvas);
		var loading = Child("loading", canvas);
		Obj<LoadScene>("LoadScene", l =>
		{
			l.sceneName = "main";
			l.gaugeObj = Child("gauge", canvas);
			l.effect = Child("effect", canvas);
			var tab = l.gameObject.AddComponent<DCTabSelect>();
			tab.tabs = new[] { startButton, loading };
			tab.tabLength = 2;
			l.interect = tab;
			titleSound = l.audio = l.gameObject.AddComponent<AudioSource>();
			l.audio.playOnAwake = false;
			l.audio.clip = new AudioClip("title-on", 1f);
		});
	}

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

	/// <summary>The language picker of the options screen (14 buttons, each with its label).</summary>
	public static DlgLanguage LanguageDialog() => Obj<DlgLanguage>("dlgLanguage", l =>
	{
		l.langButton = new GameObject[14];
		for (int i = 0; i < 14; i++)
		{
			l.langButton[i] = Child("lan" + i, l.transform);
			Child("Text", l.langButton[i].transform).AddComponent<Text>();
		}
		l.selectMark = Child("mark", l.transform);
	});
}
