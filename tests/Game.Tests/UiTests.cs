/*
 * Tests the UI building blocks one at a time on a simulated Unity engine: dialogs, pooled sound
 * effects, battle music, button actions, tab and select widgets, solo panel areas,
 * camera-following UI, toast queues, localization and counters. The constructor wipes shared
 * static state, and xUnit makes a new instance for every test, so each test starts the same way.
 * Each test wires its components by hand with Scene.Add and the UiKit helpers such as Tagged,
 * Child, Btn, Press, Sounds and Playing. It then drives frames with Engine.Step or Scene.Run and
 * ends by requiring that no errors were logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker.Actions;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UiKit;

public class UiTests
{
	public UiTests()
	{
		Scene.Fresh();
		// Statics outlive a test instance, so pools, the scene start time and the solo-area table
		// are reset here; left as they were, one test's pools or areas would feed the next.
		PoolManager.Pools.Clear();
		DCUtility.sceneStartTime = 0;
		SoloUIManager.dict = null;
		// English, so every label starts in a known language.
		Localization.language = "english";
	}

	[Fact]
	public void DialogsShowTheirTextsAnswerThePressAndClose()
	{
		// Registers the sounds the dialogs play on confirm, on "cancle" and on click.
		Sounds(("pop_confirm", 0.3f, 1, 0), ("cancle", 0.3f, 1, 0), ("click", 0.3f, 1, 0));
		// Anchors found by tag: UIAnchorOver for the dialogs above and UIAnchor for the lower one.
		var over = Tagged("over", "UIAnchorOver");
		var under = Tagged("under", "UIAnchor");
		Scene.Add<GameObjectProvider>("objects");
		Sprites();

		// Builds a dialog prefab with the button handler, the animated close and the dialog type
		// T, and lets fill wire the parts.
		GameObject Prefab<T>(string name, Action<GameObject, T> fill) where T : Component
		{
			var go = Engine.MakePrefab(new GameObject(name));
			go.AddComponent<DlgButtonUI>();
			go.AddComponent<DCAnimateClose>();
			fill(go, go.AddComponent<T>());
			return go;
		}
		// Wires the shared Dialogue texts and icon. button1Object is the second button's own
		// object, which is hidden when there is no second label.
		void Texts(GameObject go, Dialogue d)
		{
			d.titleText = Child<Text>(go, "title"); d.iconImage = Child<Image>(go, "icon"); d.messageText = Child<Text>(go, "msg");
			d.button0Text = Child<Text>(go, "b0"); d.button1Text = Child<Text>(go, "b1"); d.button1Object = d.button1Text.gameObject;
		}
		Scene.Add<PrefabProvider>("prefabs", p => p.prefabs = new[] {
			Prefab<Dialogue>("dlg", Texts),
			Prefab<DialogueCost>("dlgCost", (go, d) =>
			{
				Texts(go, d);
				d.costControl = Child<DCCostControl>(go, "cost");
				d.costControl.amountText = Child<Text>(go, "amount"); d.costControl.costType = Child<Image>(go, "currency");
			}),
			Prefab<DlgItemGet>("dlg-itemGet-coin", (go, d) => d.amountText = Child<Text>(go, "amount")),
		});

		var got = new List<int>();
		// Instanced under the UIAnchorOver tag, which the next assert checks through the parent.
		var dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
		// The arguments are title, icon, message, the two labels, the answer callback, overlap
		// off, and then the confirm and cancel sound names.
		dlg.Init("Hi", SpriteProvider.Instance.GetSprite("flower"), "msg", "yes", "no", got.Add, false, "pop_confirm", "cancle");
		Assert.Same(over.transform, dlg.transform.parent);
		Assert.Equal(new[] { "Hi", "msg", "yes", "no" }, new[] { dlg.titleText, dlg.messageText, dlg.button0Text, dlg.button1Text }.Select(t => t.text));
		Assert.True(dlg.iconImage.sprite.name == "flower" && dlg.titleText.gameObject.activeSelf && dlg.iconImage.gameObject.activeSelf && dlg.button1Object.activeSelf);
		var ui = dlg.GetComponent<DlgButtonUI>();
		// Button 1 answers 1 and plays the cancel sound.
		ui.ButtonActSelect(1);
		ui.ButtonActSelect(0); // already closing: ignored
		Assert.Equal(new[] { 1 }, got);
		Assert.Equal(new[] { "cancle" }, Playing().Select(s => s.clip.name));
		// The close animation ends between 0.2 and 0.3 s, and a dialog that is not overlapped is
		// destroyed at its end.
		Scene.Run(0.2f);
		Assert.True(dlg != null);
		Scene.Run(0.1f);
		Assert.True(dlg == null); // not overlapped: killed

		// one button, no title or icon, overlapped: the back key answers 10 and the dialog is only quit
		dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
		// An empty title, a null icon and a null second label hide their objects.
		dlg.Init("", null, "alone", "ok", null, got.Add, true, "pop_confirm", "cancle");
		Assert.False(dlg.titleText.gameObject.activeSelf || dlg.iconImage.gameObject.activeSelf || dlg.button1Object.activeSelf);
		// BACK goes through SendMessage by method name, the same path a message from elsewhere
		// would take.
		dlg.gameObject.SendMessage("ButtonActSelect", (int)ButtonActType.BACK);
		Scene.Run(0.3f);
		Assert.Equal(new[] { 1, 10 }, got);
		// An overlapped dialog is deactivated, not destroyed.
		Assert.True(dlg != null && !dlg.gameObject.activeSelf);

		// the price dialog, under the lower anchor
		var cost = PrefabProvider.Instance.InstancePrefab("dlgCost", null, "UIAnchor").GetComponent<DialogueCost>();
		cost.Init("", null, "buy?", "yes", "no", new DCCost(DCCostType.flower, 30), got.Add, false, "pop_confirm", "cancle");
		Assert.Same(under.transform, cost.transform.parent);
		// The amount as text, with the currency sprite chosen by the cost type.
		Assert.Equal(("30", "flower"), (cost.costControl.amountText.text, cost.costControl.costType.sprite.name));
		cost.GetComponent<DlgButtonUI>().ButtonActSelect(0);
		Assert.Equal(new[] { 1, 10, 0 }, got);
		Assert.Single(Playing("pop_confirm"));

		// the item-get dialog: its amount, onDone on whatever closes it, and its own click sound
		int done = 0;
		var item = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-coin", null, "UIAnchorOver").GetComponent<DlgItemGet>();
		// onDone is a plain action and not an answer, so got is left alone.
		item.Init(500, () => done++);
		Assert.Equal("+500", item.amountText.text);
		item.gameObject.SendMessage("ButtonActSelect", (int)ButtonActType.BACK);
		Scene.Run(0.3f);
		Assert.Equal(1, done);
		// Both remaining dialogs are gone once their close animations end.
		Assert.True(item == null && cost == null);
		Assert.Single(Playing("click"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NamedSoundsPlayAtTheEffectVolumeFromTheirPool()
	{
		Sounds(("shot", 0.5f, 0.8f, 2), ("coin", 1f, 1, 0));
		SettingData.Instance.effectVolume = 0.5f;
		// SoundPopAtOrigin returns the playing object, while soundPopAtOrigin only plays.
		var shots = new[] { DCUtility.SoundPopAtOrigin("shot"), DCUtility.SoundPopAtOrigin("shot") };
		DCUtility.soundPopAtOrigin("shot"); // two copies at most
		DCUtility.soundPopAtOrigin("coin");
		Assert.Equal(2, Playing("shot").Length);
		// 0.8 for "shot" × effect volume 0.5 = 0.4.
		Assert.Equal(0.4f, shots[0].GetComponent<AudioSource>().volume, 4);
		Scene.Run(0.6f);
		Assert.False(shots[0].activeSelf || shots[1].activeSelf); // over: back in the pool
		Assert.Equal(new[] { "coin" }, Playing().Select(s => s.clip.name));
		var again = DCUtility.SoundPopAtOrigin("shot");
		// Reuse hands back one of the two pooled shot objects rather than making a new one.
		Assert.Contains(again, shots); // reused
		Assert.True(again.GetComponent<AudioSource>().isPlaying);

		// At effect volume 0 nothing plays: SoundPopAtOrigin returns null and the other form does
		// nothing. The 1.1 s run first lets the earlier coin sound end.
		SettingData.Instance.effectVolume = 0;
		Scene.Run(1.1f);
		Assert.Null(DCUtility.SoundPopAtOrigin("coin"));
		DCUtility.soundPopAtOrigin("coin");
		Assert.Empty(Playing());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BattleMusicPlaysTheTracksInTurn()
	{
		StartFlag.isStart = true;
		Scene.Add<SettingData>("setting");
		var tracks = new[] { new AudioClip("t0", 60), new AudioClip("t1", 60), new AudioClip("t2", 60) };
		// FIGHT is a global transition into "fight", so every event enters the state again and
		// runs PMBattleMusicPlay once more.
		var fsm = Scene.Add<PlayMakerFSM>("battle", f => f.Fsm.AddState("idle")
			.AddState("fight", new PMBattleMusicPlay { musicSource = tracks, volume = 0.7f, fadeOut = 0.5f, fadeIn = 0.5f })
			.AddGlobalTransition("FIGHT", "fight"));
		Engine.Step(0.02f);
		fsm.SendEvent("FIGHT");
		// The music plays on the AudioSource of a shared MusicManager object.
		var music = GameObject.Find("MusicManager").GetComponent<AudioSource>();
		// The first track is not fixed, so later tracks are checked relative to it.
		int first = Array.IndexOf(tracks, music.clip);
		Assert.True(first >= 0 && music.isPlaying);
		Scene.Run(0.6f);
		// The 0.5 s fade in is done by 0.6 s.
		Assert.Equal(0.7f, music.volume, 3); // faded in
		for (int i = 1; i <= 3; i++)
		{
			fsm.SendEvent("FIGHT");
			Scene.Run(0.3f);
			// For example, with first = 2: the first event still plays t2 at 0.3 s and then t0,
			// the second moves on to t1, and the third comes back to t2.
			Assert.Same(tracks[(first + i - 1) % 3], music.clip); // still fading the last one out
			// Mid-fade, the volume lies between 0.1 and 0.6 of the 0.7 target.
			Assert.InRange(music.volume, 0.1f, 0.6f);
			Scene.Run(0.8f);
			Assert.Same(tracks[(first + i) % 3], music.clip);
			Assert.Equal(0.7f, music.volume, 3);
		}
		SettingData.Instance.musicVolume = 0; // music off
		fsm.SendEvent("FIGHT");
		// Music volume 0 silences it at once, with no fade.
		Assert.Equal(0f, music.volume);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EachKindOfButtonDoesItsAct()
	{
		// Makes a named object that starts inactive when active is false.
		GameObject Obj(string name, bool active = true) { var go = new GameObject(name); go.SetActive(active); return go; }
		GameObject panel = Obj("panel"), doomed = Obj("doomed"), radioA = Obj("radioA", false), radioB = Obj("radioB"), toggled = Obj("toggled", false);
		var inbox = Obj("inbox").AddComponent<UiInbox>();
		// A two-state FSM: GO moves from a to b, and BACK from b to a.
		var fsm = Scene.Add<PlayMakerFSM>("menu", f => f.Fsm.AddState("a").AddState("b").AddTransition("a", "GO", "b").AddTransition("b", "BACK", "a"));
		// Buttons below find these objects by name through the GameObjectProvider.
		Scene.Add<GameObjectProvider>("objects", p => p.objects = new[] { panel, doomed, radioA, radioB, toggled, inbox.gameObject, fsm.gameObject });
		var popup = Engine.MakePrefab(new GameObject("popup"));
		Scene.Add<PrefabProvider>("prefabs", p => p.prefabs = new[] { popup });
		var anchor = Tagged("anchor", "UIAnchor");
		var tabs = Scene.Add<DCTabSelect>("tabs", t => t.tabs = new[] { Obj("t0"), Obj("t1"), Obj("t2") });
		// One frame so every component has started.
		Engine.Step(0.02f);

		// DCButtonToClose hides its parent only at the end of the frame, so the panel is still on
		// until the next step.
		Press(Btn<DCButtonToClose>(b => b.parentObj = panel));
		Assert.True(panel.activeSelf); // closed at the end of the frame
		Engine.Step(0.02f);
		Assert.False(panel.activeSelf);
		// ignoreWaitEndOfFrame skips that wait, and closeAndDestroy destroys the object, which is
		// gone after one frame.
		Press(Btn<DCButtonToClose>(b => { b.parentObj = doomed; b.closeAndDestroy = b.ignoreWaitEndOfFrame = true; }));
		Engine.Step(0.02f);
		Assert.True(doomed == null);

		// Event buttons reach the FSM either by object name or by direct reference.
		Press(Btn<DCButtonToEvent>(b => { b.fsmObjName = "menu"; b.eventName = "GO"; }));
		Assert.Equal("b", fsm.ActiveStateName);
		Press(Btn<DCButtonToEvent>(b => { b.fsmObj = fsm; b.eventName = "BACK"; }));
		Assert.Equal("a", fsm.ActiveStateName);

		Press(Btn<DCButtonToInstance>(b => { b.prefabObj = popup; b.prefabName = "popup"; b.parentTag = "UIAnchor"; }));
		Assert.Equal(2, anchor.transform.childCount); // one from the prefab, one by its name
		Assert.True(anchor.transform.GetChild(1).gameObject.activeInHierarchy);

		// messageToSelf adds the button itself as a receiver. The target is given both by
		// reference and by name, so the inbox hears the message twice with arg x.
		var self = Btn<DCButtonToMessage>(b => { b.messageToSelf = true; b.targetObject = inbox.gameObject; b.targetObjectName = "inbox"; b.message = "Hit"; b.arg = "x"; b.gameObject.AddComponent<UiInbox>(); });
		Press(self);
		// This button has no arg, and the inbox logs "-" for it.
		Press(Btn<DCButtonToMessage>(b => { b.targetObject = inbox.gameObject; b.message = "Hit"; }));
		Assert.Equal(new[] { "x", "x", "-" }, inbox.got);
		Assert.Equal(new[] { "x" }, self.GetComponent<UiInbox>().got);

		// OpenURL is checked through console output, and the previous writer is put back right
		// after the press.
		var log = new System.IO.StringWriter();
		var stdout = Console.Out;
		Console.SetOut(log);
		Press(Btn<DCButtonToOpenURL>(b => { b.url = "market://details"; }));
		Console.SetOut(stdout);
		Assert.Contains("OpenURL: market://details", log.ToString());

		// The radio names are looked up through the GameObjectProvider, and the sibling list by
		// reference is empty.
		var radio = Btn<DCButtonToRadioToggle>(b => { b.toggleObjectName = "radioA"; b.siblingToggleObjName = new[] { "radioB" }; b.siblingToggleObj = new GameObject[0]; });
		// The first press turns A on and its sibling B off; the second press turns A off again.
		Press(radio);
		Assert.True(radioA.activeSelf && !radioB.activeSelf);
		Press(radio);
		Assert.False(radioA.activeSelf || radioB.activeSelf);

		// Only the chosen tab, index 2, stays active.
		Press(Btn<DCButtonToTabSelect>(b => { b.tabSelect = tabs; b.selectNum = 2; }));
		Assert.Equal(new[] { false, false, true }, tabs.tabs.Select(t => t.activeSelf));

		// enableTogether and disableTogether tie the target to the button's own active state, and
		// each press flips it.
		var toggle = Btn<DCButtonToToggleObject>(b => { b.toggelObject = toggled; b.enableTogether = b.disableTogether = true; });
		Assert.True(toggled.activeSelf); // shown with the button
		Press(toggle);
		Assert.False(toggled.activeSelf);
		Press(toggle);
		Assert.True(toggled.activeSelf);
		toggle.gameObject.SetActive(false); // and hidden with it
		Assert.False(toggled.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TabAndSelectKindsShowTintMoveAndScaleTheChosenEntry()
	{
		Color on = new Color(1, 0, 0), off = new Color(0, 0, 1);
		Sprite[] sprites = { new Sprite { name = "s0" }, new Sprite { name = "s1" } };
		// Many makes n objects that each carry a T; Spots makes three objects 10 units apart on x.
		T[] Many<T>(string name, int n = 3) where T : Component => Enumerable.Range(0, n).Select(i => new GameObject(name + i).AddComponent<T>()).ToArray();
		GameObject[] Spots(string name) => Enumerable.Range(0, 3).Select(i => { var g = new GameObject(name + i); g.transform.localPosition = new Vector3(i * 10, 0, 0); return g; }).ToArray();
		var tint = Scene.Add<DCTabColorSelect>("tint", t => { t.tabs = Many<Image>("i"); t.activeColor = on; t.deactieColor = off; });
		var text = Scene.Add<DCTabTextColorSelect>("text", t => { t.tabs = Many<Text>("x"); t.activeColor = on; t.deactieColor = off; });
		var pics = Scene.Add<DCTabImageSelect>("pics", t => { t.tabs = Many<Image>("p"); t.activeSprite = sprites[1]; t.deactieSprite = sprites[0]; });
		var target = new GameObject("target").AddComponent<Image>();
		var assign = Scene.Add<DCTabImageAssign>("assign", t => { t.tabs = sprites; t.targetImage = target; });
		var swap = Scene.Add<DCTabSpriteSelect>("swap", t => { t.tabs = sprites; t.targetSprite = Many<Image>("one", 1)[0]; });
		var mark = new GameObject("mark");
		var pos = Scene.Add<DCTabPosSelect>("pos", t => { t.tabs = Spots("spot"); t.selectObj = mark; t.posOffset = new Vector3(0, 5, 0); t.animateSelect = true; });
		// The scale tabs select tab 1 on enable: scale 2 for it and 1 for the others.
		var scale = Scene.Add<DCTabScaleSelect>("scale", t => { t.tabs = Spots("big"); t.activateScle = Vector3.one * 2; t.deactivateScale = Vector3.one; t.startType = DCTab.StartType.InitWithOnEnable; t.firstTabs = 1; });
		Assert.Equal(new[] { 1f, 2f, 1f }, scale.tabs.Select(t => t.transform.localScale.x)); // its first tab, on enable
		// The group drives six tab kinds at once and selects tab 2 in all of them on Awake.
		var group = Scene.Add<DCTabGroupSelect>("group", g => { g.tabGroup = new DCTab[] { tint, text, pics, assign, swap, pos }; g.startType = DCTabGroupSelect.StartType.InitWithAwake; g.firstTabs = 2; });
		Assert.Equal(new[] { off, off, on }, tint.tabs.Select(t => t.color));
		// The pos mark animates, so it needs a moment to land on spot 2 plus the offset: (20, 0,
		// 0) + (0, 5, 0).
		Scene.Run(0.12f);
		Assert.Equal(new Vector3(20, 5, 0), mark.transform.localPosition);

		// One call updates every tab kind in the group.
		group.TabSelect(1);
		Assert.Equal(new[] { off, on, off }, tint.tabs.Select(t => t.color));
		Assert.Equal(new[] { off, on, off }, text.tabs.Select(t => t.color));
		Assert.Equal(new[] { "s0", "s1", "s0" }, pics.tabs.Select(t => t.sprite.name));
		// DCTabImageAssign and DCTabSpriteSelect both put the chosen sprite on their single image.
		Assert.Same(sprites[1], target.sprite);
		Assert.Same(sprites[1], swap.targetSprite.sprite);
		Scene.Run(0.06f);
		Assert.InRange(mark.transform.localPosition.x, 10.1f, 19.9f); // sliding from tab 2 to tab 1
		Scene.Run(0.1f);
		Assert.Equal(new Vector3(10, 5, 0), mark.transform.localPosition);
		pos.TabSelect(-1); // none: the mark hides
		Assert.False(mark.activeSelf);

		// With animation on, the scale change takes time, and 0.2 s is enough.
		scale.animateSelect = true;
		scale.TabSelect(0);
		Scene.Run(0.2f);
		Assert.Equal(new[] { 2f, 1f, 1f }, scale.tabs.Select(t => t.transform.localScale.x));

		var spots = Spots("seat").Select(g => g.transform).ToArray();
		// Only the third seat is turned, by 90° about z.
		spots[2].localEulerAngles = new Vector3(0, 0, 90);
		GameObject cursor = new GameObject("cursor"), dial = new GameObject("dial");
		// Placed at once on the first selection, 1, at x = 10.
		var move = Scene.Add<DCSelectPosition>("move", s => { s.target = cursor; s.posSelect = spots; s.animTime = 0.2f; s.easeType = iTween.EaseType.linear; s.dontInit = false; s.firstSelect = 1; });
		var turn = Scene.Add<DCSelectRotate>("turn", s => { s.target = dial; s.rotSelect = spots; s.animTime = 0.2f; s.easeType = iTween.EaseType.linear; });
		Assert.Equal(new Vector3(10, 0, 0), cursor.transform.localPosition);
		(float, float) Where() => (MathF.Round(cursor.transform.localPosition.x, 2), MathF.Round(dial.transform.localEulerAngles.z, 2));
		// Linear 0.2 s moves: at 0.1 s, halfway, x is 15 and the angle 45°; by 0.22 s they reach
		// 20 and 90°.
		move.Select(2, true);
		turn.Select(2, true);
		Scene.Run(0.1f);
		Assert.Equal((15f, 45f), Where());
		Scene.Run(0.12f);
		Assert.Equal((20f, 90f), Where());
		// Without the animate flag the turn happens at once.
		turn.Select(0);
		Assert.Equal(0f, dial.transform.localEulerAngles.z);
		move.Select(5); // out of range: hidden
		Assert.False(cursor.activeSelf);
		move.Select(0, true); // hidden before: placed at once
		Assert.Equal(Vector3.zero, cursor.transform.localPosition);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SoloAreaKeepsOnePanelOpen()
	{
		// Every change to the area's in-area flag is recorded, and the last entry is the current
		// value.
		var inArea = new List<bool>();
		var area = Scene.Add<SoloUIManager>("left");
		area.OnUIIsInArea.OnAction += inArea.Add;
		// Panels start inactive, and each registers with the area named left.
		GameObject Panel(string name, string tag = "Untagged")
		{
			var go = new GameObject(name) { tag = tag };
			go.SetActive(false);
			go.AddComponent<SoloAssign>().soloName = "left";
			return go;
		}
		// c is tagged UIInstance, and d closes with an animation.
		GameObject a = Panel("a"), b = Panel("b"), c = Panel("c", "UIInstance"), d = Panel("d");
		d.AddComponent<DCAnimateClose>();
		Scene.Add<GameObjectProvider>("objects", p => p.objects = new[] { a, b, c, d });
		// Opening b closes a, since an area keeps one panel.
		a.SetActive(true);
		b.SetActive(true);
		Assert.False(a.activeSelf); // b took the area
		Assert.Same(b, area.currentUI);
		// c then replaces b; after d replaces c, c is destroyed on the next frame because it is an
		// instance.
		c.SetActive(true);
		Assert.False(b.activeSelf);
		d.SetActive(true);
		Engine.Step(0.02f);
		Assert.True(c == null); // an instance is killed, not just hidden
		// Opening a replaces d, which first plays its close.
		a.SetActive(true);
		Assert.True(d.activeSelf); // closing
		Scene.Run(0.3f);
		Assert.False(d.activeSelf);
		Assert.True(inArea.Last()); // d, no longer the area's panel, left the flag alone
		// Closing the current panel clears the flag.
		a.SetActive(false);
		Assert.False(inArea.Last());
		var lone = Panel("lone");
		lone.GetComponent<SoloAssign>().soloName = "right"; // no such area: the panel just opens and closes
		lone.SetActive(true);
		lone.SetActive(false);
		Assert.False(inArea.Last());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FollowingUiFindsTheCamerasWithoutGameData()
	{
		// The main camera has half height 5 and the UI camera 10.
		var main = Scene.Add<Camera>("main", c => { c.tag = "MainCamera"; c.orthographicSize = 5; });
		var ui = Scene.Add<Camera>("ui", c => { c.tag = "CamUI"; c.orthographicSize = 10; });
		var target = new GameObject("target").transform;
		target.position = new Vector3(2, 1, 0);
		var follow = Scene.Add<ObjFollowUI>("follow", f => f.targetTransform = target);
		// (2, 1) on the size-5 camera is the same viewport point as (4, 2) on the size-10 camera,
		// which shows twice the world size.
		Engine.Step(0.02f);
		Assert.True(Vector3.Distance(new Vector3(4, 2, 0), follow.transform.position) < 1e-4f); // the same viewport spot on the larger UI camera
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ToastsQueueAndShowOneAtATime()
	{
		Sounds(("ding", 0.2f, 1, 0));
		Scene.Add<GameObjectProvider>("objects");
		// Two toast prefabs: plain text, and text with an image.
		var simple = Engine.MakePrefab(new GameObject("simple"));
		simple.AddComponent<MsgSimpleText>().msgText = simple.AddComponent<Text>();
		var image = Engine.MakePrefab(new GameObject("image"));
		var img = image.AddComponent<ImgMsgText>();
		img.msgText = image.AddComponent<Text>();
		img.img = image.AddComponent<Image>();
		// Waiting toasts are held under store, and the one showing under display.
		Transform store = new GameObject("store").transform, display = new GameObject("display").transform;
		var toaster = Scene.Add<ToasterMessage>("toaster", t =>
		{
			t.storeAnchor = store; t.displayAnchor = display; t.simpleMsgObj = simple; t.imgMsgObj = image;
			t.anim = t.gameObject.AddComponent<Animator>();
		});
		// Joins the texts of display's children, or gives empty when nothing shows.
		string Shown() => string.Join(",", display.Cast<Transform>().Select(c => c.GetComponent<Text>().text));
		var icon = new Sprite { name = "warn" };

		ToasterMessage.Instance.SetSimpleMessage("one");
		ToasterMessage.Instance.SetImageMessage(icon, "two", "ding");
		ToasterMessage.Instance.SetSimpleMessage("three"); // a third waiting one drops the oldest
		// Only two wait, because "one" was dropped.
		Assert.Equal(2, store.childCount);
		Scene.Run(0.4f);
		Assert.Equal("", Shown()); // nothing in the first half second
		// Timeline: "two" shows from 0.5 s for 1 s; "three" shows from about 1.5 s for its own
		// second plus 2.5 s, so it is gone by 5.2 s.
		Scene.Run(0.2f);
		Assert.Equal("two", Shown());
		Assert.Same(icon, display.GetChild(0).GetComponent<Image>().sprite);
		// Each toast plays the Animator's pop state, and the image toast also plays its sound,
		// "ding".
		Assert.Equal("pop", toaster.anim.stateName);
		Assert.Single(Playing("ding"));
		Scene.Run(1f);
		Assert.Equal("three", Shown());
		Scene.Run(2.2f);
		Assert.Equal("three", Shown()); // the last one stays its second, then 2.5 s more
		Scene.Run(1.4f);
		Assert.Equal("", Shown());

		// delayed ones join after their delay; real-time ones even while the game is paused
		ToasterMessage.Instance.SetSimpleMessage("later", 1f, false);
		ToasterMessage.Instance.SetImageMessage(icon, "paused", 0.5f, true);
		// With time stopped, only the real-time toast moves on: "paused" shows after its 0.5 s
		// delay.
		Time.timeScale = 0;
		Scene.Run(0.6f);
		Assert.Equal("paused", Shown());
		Scene.Run(2f);
		Assert.Equal("paused", Shown());
		Time.timeScale = 1;
		// Once time runs again, "later" joins after its 1 s, and the delayed wrappers are gone
		// afterwards.
		Scene.Run(1.1f);
		Assert.Equal("later", Shown());
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<MsgSimpleTextDelayed>());

		// A PMToasterMessage state with localize on shows the key "ok" in the current language,
		// here Korean.
		var fsm = Scene.Add<PlayMakerFSM>("fsm", f => f.Fsm.AddState("toast", new PMToasterMessage { key = "ok", localize = true }));
		Localization.language = "korean";
		Scene.Run(1.1f);
		Assert.Equal("확인", Shown());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LanguagePickerRelabelsEveryLocalizedLabelAndIsSaved()
	{
		StartFlag.isStart = true;
		Scene.Add<SettingData>("setting");
		Scene.Add<AdmobHandler>("ads");
		Font latin = new Font { name = "latin" }, hangul = new Font { name = "hangul" };
		Mesh plain = new Mesh { name = "logo" }, kLogo = new Mesh { name = "logo-ko" };
		// Korean uses the hangul font at half size with line spacing 1.2.
		Scene.Add<AppData>("app", a => a.localData = new[] { new LocalData { localCode = "korean", font = hangul, defaultFontScale = 0.5f, defaultLineSpacing = 1.2f } });
		// Label adds component T to an object that has a Text, or a TextMesh when mesh is true,
		// both first reading "yes"; a Text also gets the latin font at size 30.
		T Label<T>(string name, Action<T> fill, bool mesh = false) where T : Component => Scene.Add<T>(name, c =>
		{
			if (mesh) c.gameObject.AddComponent<TextMesh>().text = "yes";
			else { var t = c.gameObject.AddComponent<Text>(); t.text = "yes"; t.font = latin; t.fontSize = 30; }
			fill(c);
		});
		// Reads whichever text component the label has.
		string Shown(Component c) => c.GetComponent<Text>()?.text ?? c.GetComponent<TextMesh>().text;
		// One label per localizing component: plain key, TextMesh, format string, argument-first
		// format, joined keys, and the app-start variant.
		var labels = new Component[] {
			Label<UILocalize>("loc", l => l.key = "ok"),
			Label<UILocalize>("locMesh", l => { }, true),
			Label<DCLocalizeFormat>("format", l => { l.key = "ok"; l.formatString = "[{0}]"; }),
			Label<DCLocalizeFormatInverse>("inverse", l => { l.key = "coins"; l.argString = "7"; }),
			Label<DCLocalizeLink>("link", l => { l.key = new[] { "ok", "no" }; l.linkString = " / "; }),
			Label<DCLocalizeOnAppStart>("start", l => l.key = "yes", true),
		};
		var font = Label<DCFontReplace>("font", f => { });
		var meshFont = Label<DCFontReplaceTextMesh>("meshFont", f => { f.gameObject.AddComponent<MeshRenderer>(); f.GetComponent<TextMesh>().font = latin; }, true);
		var logo = Scene.Add<DCMeshReplace>("logo", m => { m.gameObject.AddComponent<MeshFilter>().mesh = plain; m.lanMesh = new[] { new DCMeshReplace.LangMeshPair { lanCode = "korean", mesh = kLogo } }; });
		Engine.Step(0.02f);
		// "[OK]" comes from the format string "[{0}]", "7 coins" puts the arg into the "coins"
		// text, and the linked keys are joined with " / ".
		string[] english = { "OK", "Yes", "[OK]", "7 coins", "OK / No", "Yes" };
		Assert.Equal(english, labels.Select(Shown));

		// Fourteen language buttons, each with a Text child. The dialog fills their labels and
		// puts the mark under the current language's button, index 0 while in English.
		var buttons = Enumerable.Range(0, 14).Select(i => { var b = new GameObject("lang" + i); Child<Text>(b, "Text"); return b; }).ToArray();
		var mark = new GameObject("mark");
		var dlg = Scene.Add<DlgLanguage>("dlgLanguage", d => { d.langButton = buttons; d.selectMark = mark; });
		Assert.Equal("한국어", buttons[1].GetComponentsInChildren<Text>()[0].text);
		Assert.Same(buttons[0].transform, mark.transform.parent);
		// Switches the language the way a button message would, with the arg "korean".
		Press(Btn<DCButtonToMessage>(b => { b.targetObject = dlg.gameObject; b.message = "ButtonAct_Lan"; b.arg = "korean"; }));

		Assert.Equal(new[] { "확인", "예", "[확인]", "코인 7개", "확인 / 아니요", "예" }, labels.Select(Shown));
		var text = font.GetComponent<Text>();
		// Size 15 = 30 × the 0.5 scale, with line spacing 1.2.
		Assert.Equal((hangul, 15, 1.2f), (text.font, text.fontSize, text.lineSpacing));
		Assert.Same(hangul, meshFont.GetComponent<TextMesh>().font);
		// The TextMesh's renderer takes the font's own material.
		Assert.Same(hangul.material, meshFont.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Same(kLogo, logo.GetComponent<MeshFilter>().mesh);
		Assert.Same(buttons[1].transform, mark.transform.parent);
		// The choice is saved to PlayerPrefs and read back at app start.
		Assert.Equal("korean", PlayerPrefs.GetString("language"));
		Assert.Equal("korean", SettingData.GetLanCodeAtAppStart()); // the next start keeps it

		// Back to English: fonts, size, spacing and the logo return to their first values.
		dlg.ButtonAct_Lan("english");
		Assert.Equal(english, labels.Select(Shown));
		Assert.Equal((latin, 30, 1f), (text.font, text.fontSize, text.lineSpacing));
		Assert.Same(plain, logo.GetComponent<MeshFilter>().mesh);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FontReplaceTakesItsOwnEntryForALanguageAppDataLacks()
	{
		Font latin = new Font { name = "latin" }, kana = new Font { name = "kana" };
		Scene.Add<AppData>("app", a => a.localData = new LocalData[0]);
		var font = Scene.Add<DCFontReplace>("font", f =>
		{
			var t = f.gameObject.AddComponent<Text>(); t.font = latin; t.fontSize = 30;
			// The component's own opt entry for Japanese supplies the kana font that AppData
			// lacks.
			f.opt = new[] { new LocalData { localCode = "japanese", font = kana } };
		});
		var mesh = Scene.Add<DCFontReplaceTextMesh>("mesh", f =>
		{
			f.gameObject.AddComponent<TextMesh>().font = latin; f.gameObject.AddComponent<MeshRenderer>();
			// This entry has no font, so the TextMesh keeps latin.
			f.opt = new[] { new LocalData { localCode = "japanese" } };
		});
		// Setting the language is enough; no frame is stepped.
		Localization.language = "japanese";
		var text = font.GetComponent<Text>();
		Assert.Equal((kana, 30, 1f), (text.font, text.fontSize, text.lineSpacing));
		Assert.Same(latin, mesh.GetComponent<TextMesh>().font);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CountersFollowTheBalanceAndPricesShowTheirCurrency()
	{
		StartFlag.isStart = true;
		// Fresh user data from InitData, with its coins then set to 10.
		var data = Scene.Add<DataClass>("data", d => { d.userData = new UserData(); d.userData.InitData(); });
		var user = data.userData;
		user.Coin = 10;
		var done = new GameObject("done");
		DCNumberCounting Counter(string name, Action<DCNumberCounting> fill) => Scene.Add<DCNumberCounting>(name, c => { c.gameObject.AddComponent<Text>(); fill(c); });
		// coins shows the end-effect object when counting finishes. wings uses the format x{0},
		// shortened with x{0}! above 9999.
		var coins = Counter("coins", c => c.endEffectbject = done);
		var wings = Counter("wings", c => { c.formatString = "x{0}"; c.shortingLimit = 9999; c.shortingFormayString = "x{0}!"; });
		var credit = Scene.Add<CreditUI>("credit", c => { c.coinCount = coins; c.flowerCount = wings; });
		string Coins() => coins.GetComponent<Text>().text;
		Assert.Equal(("10", "x0"), (Coins(), wings.GetComponent<Text>().text));
		Assert.False(done.activeSelf);

		user.Coin = 110; // counts up from one past the old value over half a second, in 20 steps
		var seen = new List<string>();
		// 30 frames of 0.02 s cover the half second with room to spare and sample every value
		// shown.
		for (int i = 0; i < 30; i++) { Engine.Step(0.02f); seen.Add(Coins()); }
		Assert.Equal("110", Coins());
		var shown = seen.Distinct().Select(int.Parse).ToList();
		// 21 distinct values: 11 as the start and one new value per step, rising to 110.
		Assert.True(shown.Count == 21 && shown[0] == 11 && shown.SequenceEqual(shown.OrderBy(n => n)), string.Join(",", shown));
		Assert.True(done.activeSelf);

		Time.timeScale = 0; // the count goes on while paused
		user.Wing = 123456;
		Scene.Run(0.6f);
		// 123456 is over 9999, so it is shortened to 123.5K inside x{0}!.
		Assert.Equal("x123.5K!", wings.GetComponent<Text>().text);
		Time.timeScale = 1;

		// Disabling CreditUI stops its updates, so the 1 coin never shows.
		credit.gameObject.SetActive(false);
		user.Coin = 1;
		Scene.Run(0.6f);
		Assert.Equal("110", Coins()); // no longer listening

		Sprites();
		// Amounts above 9999 are shortened here too.
		var price = Scene.Add<DCCostControl>("price", c => { c.amountText = Child<Text>(c.gameObject, "amount"); c.costType = Child<Image>(c.gameObject, "icon"); c.shortingLimit = 9999; });
		// Sets a cost and returns the amount text plus the icon's sprite name, or nothing after
		// the bar when the icon is hidden.
		string Price(DCCostType type, int amount)
		{
			price.Cost = new DCCost(type, amount);
			return price.amountText.text + "|" + (price.costType.gameObject.activeSelf ? price.costType.sprite.name : "");
		}
		Assert.Equal("30|flower", Price(DCCostType.flower, 30));
		// 12345 is over 9999, so it shows as 12.3K with the coin icon.
		Assert.Equal("12.3K|coin", Price(DCCostType.coin, 12345));
		// Not available shows a dash with no icon; free shows FREE, and free at 0 shows nothing.
		Assert.Equal("-|", Price(DCCostType.notAvailable, 30));
		Assert.Equal("FREE|", Price(DCCostType.free, 1));
		Assert.Equal("|", Price(DCCostType.free, 0));
		// prefixString goes before the amount.
		price.prefixString = "x";
		Assert.Equal("x30|coin", Price(DCCostType.coin, 30));
		Assert.Empty(Engine.Errors);
	}
}
