// The start scene (0, "title") and the main menu (1, "main") as the editor holds them: the objects
// the start needs, their fields filled as in the inspector. The example and the tests load them.
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static GameObject startButton;
	public static AudioSource titleSound;

	/// <summary>PlayMaker's "Call Method" / "Send Event" actions as the graphs use them.</summary>
	class Call : FsmStateAction
	{
		readonly Action action;
		public Call(Action action) { this.action = action; }
		public override void OnEnter() { action(); Finish(); }
	}

	/// <summary>An object built inactive, its component filled as the inspector would, then activated.
	/// keep: it carries DCPersist, as the start scene's managers do.</summary>
	public static T Obj<T>(string name, Action<T> fill = null, bool keep = false) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (keep) go.AddComponent<DCPersist>();
		var c = go.AddComponent<T>();
		fill?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	public static GameObject Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>Scene 0: the start flag, the managers kept for the whole run, and the title screen.</summary>
	public static void Title()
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
		startButton = Child("touchToStart", canvas);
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
			tab.tabs = new[] { startButton, loading };
			tab.tabLength = 2;
			l.interect = tab;
			titleSound = l.audio = l.gameObject.AddComponent<AudioSource>();
			l.audio.playOnAwake = false;
			l.audio.clip = new AudioClip("title-on", 1f);
		});
	}

	/// <summary>Scene 1: the main menu's anchors and registries; on start its graph tells GameControl's
	/// graph that the main menu is up.</summary>
	public static void MainMenu()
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
