using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PlayMaker = HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The menu scene's shared objects (what the editor's scene holds), for the menu and shop tests.</summary>
static class MenuScene
{
	/// <summary>The states GameControl's graph entered, one per event it got (PLAY, SHOP, RESULT, EXITGAME).</summary>
	public static List<string> Events;
	public static ToasterMessage Toaster;

	class Log : PlayMaker.FsmStateAction { public override void OnEnter() => Events.Add(Fsm.ActiveStateName); }

	const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;

	/// <summary>An app start with a new player's save: the singletons, dialogs and anchors the panels use.</summary>
	public static UserData Start()
	{
		StartFlag.isStart = true;
		ForgetFiles();
		typeof(PurchaseHandler).GetField("m_StoreController", Static).SetValue(null, null);
		PathologicalGames.PoolManager.Pools.Clear();
		Social.Active = new UnityEngine.SocialPlatforms.Local();
		NotEnoughCredit.selectAction = null;
		GameControl.adPause = false;
		Events = new List<string>();
		// the ad SDK's video object outlives a scene: drop earlier handlers
		foreach (var f in typeof(GoogleMobileAds.Api.RewardBasedVideoAd).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(GoogleMobileAds.Api.RewardBasedVideoAd.Instance, null);

		new GameObject("anchor") { tag = "UIAnchor" };
		new GameObject("anchorOver") { tag = "UIAnchorOver" };
		Scene.Add<DataClass>("data", d => d.gameData = new GameData());
		Scene.Add<SaveDataManager>("saveData");
		SaveDataManager.Instance.LoadData();
		Scene.Add<SettingData>("setting");
		Scene.Add<AppData>("appData", a =>
		{
			a.shieldCost = new DCCost(DCCostType.coin, 1000);
			a.resurrection1Cost = new DCCost(DCCostType.flower, 10);
			a.resurrection2Cost = new DCCost(DCCostType.flower, 80);
			a.spPackCost = new DCCost(DCCostType.flower, 30);
			a.dodgeItemData = Enumerable.Range(1, 5).Select(g => new AppData.DodgeItem { cost = new DCCost(DCCostType.coin, 500 * g), bonusDodgeRatio = 0.05f * g }).ToArray();
			a.stageData = Enumerable.Range(0, 44).Select(i => new StageData { bonusCoinNum = 10 + i }).ToArray();
		});
		Scene.Add<AudioProvider>("audio");
		Scene.Add<AchievementHandler>("achievement");
		Scene.Add<UnityAdsHandler>("unityAds");
		Scene.Add<AdmobHandler>("admob");
		Scene.Add<SpriteProvider>("sprites", s => s.preparedSprite =
			new[] { "flower", "coin", "icon-warning", "btn-p" }.Select(n => new Sprite { name = n }).ToArray());
		var ga = Engine.MakePrefab(new GameObject("ga")).AddComponent<GoogleAnalyticsV3>();
		Scene.Add<GameControl>("gameControl", g =>
		{
			g.googleAnalytics = ga;
			g.fsm = g.gameObject.AddComponent<PlayMakerFSM>();
			g.fsm.Fsm.AddState("main");
			foreach (var e in new[] { "PLAY", "SHOP", "RESULT", "EXITGAME" })
				g.fsm.Fsm.AddState(e, new Log()).AddGlobalTransition(e, e);
			g.fsm.Fsm.StartState = "main";
		});
		Scene.Add<PrefabProvider>("prefabs", p => p.prefabs = new[] { Dialog<Dialogue>("dlg"), Dialog<DialogueCost>("dlgCost") }
			.Concat(new[] { "flower", "coin", "shield", "resurrection" }.Select(i => Dialog<DlgItemGet>("dlg-itemGet-" + i))).ToArray());
		Provide(new GameObject("mainMenu").AddComponent<MainMenuUI>().gameObject);
		Toaster = Scene.Add<ToasterMessage>("toaster", t =>
		{
			(t.storeAnchor, t.displayAnchor, t.anim) = (Ui<Transform>(), Ui<Transform>(), t.gameObject.AddComponent<Animator>());
			var simple = Prefab("msg").AddComponent<MsgSimpleText>();
			simple.msgText = Child<Text>(simple, "text");
			var img = Prefab("imgMsg").AddComponent<ImgMsgText>();
			(img.msgText, img.img) = (Child<Text>(img, "text"), Child<Image>(img, "img"));
			(t.simpleMsgObj, t.imgMsgObj) = (simple.gameObject, img.gameObject);
		});
		return DataClass.Instance.userData;
	}

	/// <summary>DCFileManager keeps the files it read for the app's life.</summary>
	public static void ForgetFiles() =>
		typeof(DCFileManager).GetField("fileCache", Static).SetValue(null, new Hashtable());

	/// <summary>A value as the save file holds it, read back from the file.</summary>
	public static int Saved(string part, string key)
	{
		ForgetFiles();
		var body = (Dictionary<string, Hashtable>)DCFileManager.getFileData("userData").FileBody;
		return Convert.ToInt32(body[part][key]);
	}

	public static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A new object's component T (its own transform for Transform).</summary>
	public static T Ui<T>() where T : Component { var go = new GameObject(typeof(T).Name); return go.GetComponent<T>() ?? go.AddComponent<T>(); }
	public static GameObject[] Objects(int n) => Enumerable.Range(0, n).Select(i => new GameObject("o" + i)).ToArray();

	public static DCCostControl Cost() { var c = Ui<DCCostControl>(); c.amountText = Child<Text>(c, "amount"); c.costType = Child<Image>(c, "icon"); return c; }

	public static GameObject Prefab(string name) => Engine.MakePrefab(new GameObject(name));

	/// <summary>A dialog prefab (Dialogue, DialogueCost or DlgItemGet), closed by the back key.</summary>
	static GameObject Dialog<T>(string name) where T : MonoBehaviour
	{
		var go = Prefab(name);
		go.tag = "UIInstance";
		go.AddComponent<DCAnimateClose>();
		go.AddComponent<DlgButtonUI>();
		var d = go.AddComponent<T>();
		if (d is DlgItemGet g) g.amountText = Child<Text>(d, "amount");
		if (d is not Dialogue dlg) return go;
		(dlg.messageText, dlg.button0Text, dlg.button1Text, dlg.iconImage) = (Child<Text>(d, "message"), Child<Text>(d, "button0"), Child<Text>(d, "button1"), Child<Image>(d, "icon"));
		if (d is DialogueCost dc) (dc.costControl = Child<DCCostControl>(d, "cost")).amountText = Child<Text>(dc.costControl, "amount");
		return go;
	}

	/// <summary>The dialogs open under an anchor, newest last (closing ones left out).</summary>
	public static List<GameObject> Dialogs(string anchor = "UIAnchorOver")
	{
		var t = GameObject.FindGameObjectWithTag(anchor).transform;
		var list = new List<GameObject>();
		for (int i = 0; i < t.childCount; i++)
		{
			var c = t.GetChild(i).GetComponent<DCAnimateClose>();
			if (c != null && c.gameObject.activeSelf && !c.isKill && !c.isQuit) list.Add(c.gameObject);
		}
		return list;
	}

	/// <summary>The message of the newest dialog, or the amount of an item dialog.</summary>
	public static string Shown(string anchor = "UIAnchorOver")
	{
		var go = Dialogs(anchor).Last();
		return go.GetComponent<Dialogue>()?.messageText.text ?? go.GetComponent<DlgItemGet>().amountText.text;
	}

	/// <summary>Presses button i of the newest dialog and lets it close.</summary>
	public static void Press(int i, string anchor = "UIAnchorOver")
	{
		Dialogs(anchor).Last().GetComponent<DlgButtonUI>().ButtonActSelect(i);
		Scene.Run(0.3f);
	}

	/// <summary>The texts of the toasts shown or waiting.</summary>
	public static List<string> Toasts() =>
		new[] { Toaster.displayAnchor, Toaster.storeAnchor }.SelectMany(a => a.GetComponentsInChildren<Text>(true)).Select(t => t.text).ToList();

	/// <summary>The named scene objects that panels reach through GameObjectProvider (a new one replaces the last).</summary>
	public static void Provide(params GameObject[] objects) =>
		Scene.Add<GameObjectProvider>("provider", p => p.objects = objects);

	public static string Loc(string key) => Localization.Get(key);
}
