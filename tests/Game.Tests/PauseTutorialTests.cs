/*
 * Drives pause nesting, the back key, the in-game exit dialog, review prompts, the tutorial script
 * and the start-scene guards through a full set of game managers in a simulated scene. World
 * builds the managers, GameControl with a PlayMaker graph, two UI anchors and the dialog prefabs.
 * TutorialWorld adds the tutorial graph, whose states call TutorialControl through Do actions.
 * Tests steer the game with simulated keys, touches, app pause events and button messages, then
 * read object activity, FSM state names and saved settings. Static game state lives across tests,
 * so the constructor resets it before each one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class PauseTutorialTests
{
	// A state action of the scene's graphs: a call on entering the state.
	class Do : FsmStateAction
	{
		readonly Action act;
		public Do(Action act) { this.act = act; }
		/// <summary>
		/// Runs the call each time the graph enters the state.
		/// </summary>
		public override void OnEnter() => act();
	}

	GameControl gc;
	Transform under, over;
	GameObjectProvider provider;

	public PauseTutorialTests()
	{
		Scene.Fresh();
		StartFlag.isStart = true;
		// Statics outlive the instance that xUnit makes per test, so pause depth, the saved time
		// scale, the ad flag and the pause event are cleared and no test inherits another test's
		// pause.
		GameControl.pauseDepth = 0; GameControl.backupTimeScale = 0; GameControl.adPause = false; GameControl.OnPause = default;
		TutorialControl.Instance = null;
		MusicManager.masterVolume = 1;
		// A fresh local social service that is not signed in and has no achievements.
		Social.Active = new Local();
	}

	static GameObject Obj(string name, string tag = "Untagged", Transform parent = null, bool active = true)
	{
		var go = new GameObject(name) { tag = tag };
		// The object is parented while inactive and only activated afterwards, so with active
		// false a caller can add components before their Awake and OnEnable run.
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		if (active) go.SetActive(true);
		return go;
	}

	static GameObject Prefab<T>(string name, string tag) where T : Component
	{
		var go = Engine.MakePrefab(new GameObject(name) { tag = tag });
		go.AddComponent<T>();
		return go;
	}

	// The "dlg" prefab: DlgButtonUI, DCAnimateClose and Dialogue with its texts.
	static GameObject Dlg(string name, string tag)
	{
		var go = Engine.MakePrefab(new GameObject(name) { tag = tag });
		go.AddComponent<DlgButtonUI>(); go.AddComponent<DCAnimateClose>();
		var d = go.AddComponent<Dialogue>();
		// Each text is a child object of the dialog, where Dialogue writes the message and the
		// button labels.
		Text T(string n) { var t = new GameObject(n); t.transform.SetParent(go.transform, false); return t.AddComponent<Text>(); }
		d.messageText = T("message"); d.button0Text = T("button0"); d.button1Text = T("button1");
		return go;
	}

	// Managers, GameControl with its graph, the two anchors, the in-game exit dialog and help
	// (inactive, in the overlay anchor), the named objects and the dialog prefabs.
	void World(params GameObject[] named)
	{
		Scene.Add<SettingData>("settingData");
		Scene.Add<AudioProvider>("audio");
		Scene.Add<DataClass>("data", d => d.gameData = new GameData());
		Scene.Add<AdmobHandler>("admob");
		Scene.Add<AchievementHandler>("achievements");
		var ga = Scene.Add<GoogleAnalyticsV3>("analytics");
		// The graph starts in play and moves to exit on EXITGAME from any state; the exit tests
		// read its state name.
		gc = Scene.Add<GameControl>("gameControl", g => {
			g.googleAnalytics = ga;
			g.fsm = g.gameObject.AddComponent<PlayMakerFSM>();
			g.fsm.Fsm.AddState("play").AddState("exit").AddGlobalTransition("EXITGAME", "exit");
		});
		under = Obj("UIAnchor", "UIAnchor").transform;
		over = Obj("UIAnchorOver", "UIAnchorOver").transform;
		// The in-game exit dialog and help start inactive under the overlay anchor, and the
		// provider hands them out by name.
		var exitInGame = Obj("dlg-inGameExit", "UIOverlap", over, false);
		exitInGame.AddComponent<DlgExitInGame>(); exitInGame.AddComponent<DCAnimateClose>();
		var help = Obj("helpUI", "UIDontBack", over, false);
		help.AddComponent<HelpUI>().btnTab = help.AddComponent<DCTab>();
		// Objects passed in by the test come first, then exitInGame and help.
		provider = Scene.Add<GameObjectProvider>("provider", p => p.objects = named.Concat(new[] { exitInGame, help }).ToArray());
		Scene.Add<PrefabProvider>("prefabs", p => p.prefabs = new[] {
			Dlg("dlg", "UIInstance"), Dlg("dlg-review", "UIInstance"), Prefab<DlgExitUI>("dlgExit", "UIInstance"),
			Prefab<DlgReviewLikeUI>("dlgReviewLike", "UIInstance"), Prefab<DlgReviewUnlikeUI>("dlgReviewUnlike", "UIInstance") });
		// One frame lets every added component run Start before the test acts.
		Engine.Step(0.02f);
	}

	static void Back()
	{
		// Escape is held for exactly one frame so it reads as a single press, and the 0.3 s
		// afterwards lets dialogs finish closing before the test looks.
		Engine.SetKey(KeyCode.Escape, true);
		Engine.Step(0.02f);
		Engine.SetKey(KeyCode.Escape, false);
		Scene.Run(0.3f);
	}

	/// <summary>
	/// Reads the volume of the AudioSource on the object named MusicManager, which must exist in
	/// the scene by then.
	/// </summary>
	static float Music => GameObject.Find("MusicManager").GetComponent<AudioSource>().volume;

	/// <summary>
	/// Captures everything written to the console while act runs, and puts the old writer back even
	/// if act throws.
	/// </summary>
	static string Logged(Action act)
	{
		var old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); } finally { Console.SetOut(old); }
		return log.ToString();
	}

	[Fact]
	public void PausesNestAndOnlyTheLastResumeRestartsTimeAndMusic()
	{
		World();
		var seen = new List<bool>();
		// OnPause reports the pause state after every call: true while any pause is still open,
		// and false only on the last resume.
		GameControl.OnPause.OnAction += seen.Add;
		// The 0.5 scale is saved at the first pause and put back by the last resume.
		Time.timeScale = 0.5f;
		float music = Music; // the track's volume, with the music switch on
		GameControl.PauseGame();
		GameControl.PauseGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, Music);
		GameControl.ResumeGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, Music);
		GameControl.ResumeGame();
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(music, Music);
		Assert.Equal(new[] { true, true, true, false }, seen);

		// An unmatched resume leaves no debt: the next pause still needs only one resume.
		GameControl.ResumeGame();
		// The unmatched resume above left the depth at 0, not -1.
		GameControl.PauseGame();
		GameControl.ResumeGame();
		Assert.Equal(0.5f, Time.timeScale);

		GameControl.PauseGame();
		// ForcedResume sets time to 1 regardless of the saved 0.5 and leaves the pause depth at 1,
		// as asserted; the frames that follow show time moving again.
		GameControl.ForcedResume();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, GameControl.pauseDepth);
		Scene.Run(0.1f);
		Assert.True(Time.time > 0.1f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackKeyClosesTheTopDialogInOrderElseOpensTheExitDialogOnceAndItsFirstButtonQuits()
	{
		World();
		var main = Obj("main", "UIBase", under);
		var menu = Obj("menu", "UIBackable", under);
		// BACK, sent to the GameControl graph, closes the menu through this state.
		gc.fsm.Fsm.AddState("menuClosed", new Do(() => menu.SetActive(false))).AddGlobalTransition("BACK", "menuClosed");
		provider.StartupObject("helpUI");
		var picks = new List<string>();
		// Instantiated before top, so top is the newer dialog and closes first.
		var overlap = UnityEngine.Object.Instantiate(Dlg("overlap", "UIOverlap"));
		overlap.transform.SetParent(over, false);
		// The callback records the choice each dialog receives; a back press passes 10.
		overlap.GetComponent<Dialogue>().Init("", null, "m", "a", "b", n => picks.Add("overlap" + n), true, "", "");
		var top = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver");
		top.GetComponent<Dialogue>().Init("", null, "m", "a", "b", n => picks.Add("top" + n), false, "", "");
		int Exits() => over.GetComponentsInChildren<DlgExitUI>().Length;
		// One frame so that everything just added has started.
		Engine.Step(0.02f);

		// The back order seen here is: the newest dialog (destroyed), the overlap dialog
		// (deactivated), help, the UIBackable menu through BACK, and only then the exit dialog.
		Back();
		Assert.Equal(new[] { "top10" }, picks);
		Assert.True(top == null);
		Back();
		Assert.Equal(new[] { "top10", "overlap10" }, picks);
		Assert.False(overlap.activeSelf);
		Assert.True(provider.GetObject("helpUI").activeSelf);
		Back();
		Assert.False(provider.GetObject("helpUI").activeSelf);
		Back();
		Assert.Equal("menuClosed", gc.fsm.ActiveStateName);
		Assert.False(menu.activeSelf);
		Assert.Equal(0, Exits());
		Back();
		Assert.Equal(1, Exits());
		// A second request while the exit dialog is open adds no copy.
		gc.PopAppExitDialogue();
		Assert.Equal(1, Exits());
		Back(); // the exit dialog is the top one now: back closes it
		Assert.Equal(0, Exits());
		Assert.Equal(new[] { "top10", "overlap10" }, picks);

		main.SetActive(false);
		Back(); // nothing tagged: the exit dialog
		Assert.Equal(1, Exits());
		Assert.False(Engine.QuitRequested);
		// Button 0 of the exit dialog asks to quit within the 0.6 s that follow.
		over.GetComponentInChildren<DlgExitUI>().SendMessage("ButtonActSelect", 0);
		Scene.Run(0.6f);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void InGameExitDialogOpensOnReturnOnlyWhenAllowedAndLeavesClosesOrOpensHelp()
	{
		World();
		var dlg = provider.GetObject("dlg-inGameExit");
		var help = provider.GetObject("helpUI");
		// A return from the background (pause false) opens the dialog only when 3 s have passed,
		// no ad pause is set, the pause depth is 0, no instanced dialog is open and no UIBase
		// object is active; pause true never opens it.
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Assert.False(dlg.activeSelf); // not in the first 3 seconds
		Scene.Run(3.1f);
		GameControl.adPause = true;
		Engine.ApplicationPause(false);
		Assert.False(dlg.activeSelf);
		// The ad flag is cleared by the return it blocked, so the next return is judged afresh.
		Assert.False(GameControl.adPause);
		GameControl.pauseDepth = 1;
		Engine.ApplicationPause(false);
		Assert.False(dlg.activeSelf);
		GameControl.pauseDepth = 0;
		var open = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver");
		Engine.ApplicationPause(false);
		Assert.False(dlg.activeSelf);
		UnityEngine.Object.DestroyImmediate(open);
		var main = Obj("main", "UIBase", under);
		Engine.ApplicationPause(false);
		Assert.False(dlg.activeSelf);
		main.SetActive(false);
		Engine.ApplicationPause(true);
		Assert.False(dlg.activeSelf);
		Engine.ApplicationPause(false);
		Assert.True(dlg.activeSelf);

		// Button 2 closes the dialog and opens help, button 1 only closes it, and back closes it
		// too while leaving the graph in play.
		dlg.SendMessage("ButtonActSelect", 2);
		Scene.Run(0.3f);
		Assert.False(dlg.activeSelf);
		Assert.True(help.activeSelf);
		Back();
		Assert.False(help.activeSelf);
		provider.StartupObject(dlg);
		dlg.SendMessage("ButtonActSelect", 1);
		Scene.Run(0.3f);
		Assert.False(dlg.activeSelf);
		provider.StartupObject(dlg);
		Back();
		Assert.False(dlg.activeSelf);
		Assert.Equal("play", gc.fsm.ActiveStateName);

		provider.StartupObject(dlg);
		// Button 0 sends EXITGAME and stores the game's play time, 42, as the total.
		DataClass.Instance.gameData.PlayTime = 42;
		dlg.SendMessage("ButtonActSelect", 0);
		Assert.Equal("exit", gc.fsm.ActiveStateName);
		Assert.Equal(42, SettingData.Instance.TotalPlayTime);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ReviewPromptOpensOnceAtItsStagesYesOpensTheStoreNoTheMail()
	{
		World();
		var data = DataClass.Instance;
		// Sets the stage, lets DataClass decide, and destroys any dialog it opened so that the
		// next stage starts with none; returns whether a dialog opened.
		bool Prompt(int stage)
		{
			data.gameData.GameStage = stage;
			data.CheckReview();
			var d = over.GetComponentInChildren<Dialogue>();
			if (d != null) UnityEngine.Object.DestroyImmediate(d.gameObject);
			return d is not null;
		}
		var stages = Enumerable.Range(0, 20);
		// Stages 0..19 are tried in turn, and prompts come at 1, 6, 12 and 17; a second pass over
		// every stage gets none, because each prompt is shown only once.
		Assert.Equal(new[] { 1, 6, 12, 17 }, stages.Where(Prompt).ToArray());
		Assert.DoesNotContain(stages, Prompt);

		var s = SettingData.Instance;
		// Clearing the four counters makes the four prompts due again.
		s.ReviewFirst = s.ReviewSecond = s.ReviewThird = s.ReviewFourth = 0;
		// Opens the prompt, presses the given button (0 yes, 1 no), then presses button 0 of the
		// like or unlike dialog that follows, and returns the console output, where the opened
		// link is logged.
		string Answer(int stage, int button)
		{
			data.gameData.GameStage = stage;
			data.CheckReview();
			Assert.Equal("Do you enjoy the game?", over.GetComponentInChildren<Dialogue>().messageText.text);
			over.GetComponentInChildren<DlgButtonUI>().ButtonActSelect(button);
			Scene.Run(0.3f);
			var next = over.GetComponentsInChildren<MonoBehaviour>().Single(m => m is DlgReviewLikeUI || m is DlgReviewUnlikeUI);
			var log = Logged(() => next.SendMessage("ButtonActSelect", 0));
			Scene.Run(0.1f);
			Assert.Empty(over.GetComponentsInChildren<MonoBehaviour>());
			return log;
		}
		// A no at stage 1 leads to the mail link and leaves the stage-6 counter at 0, so that
		// prompt is still due.
		Assert.Contains("OpenURL: mailto:support@", Answer(1, 1));
		Assert.Equal(0, s.ReviewSecond);
		// A yes at stage 6 leads to the store page.
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Answer(6, 0));
		Assert.False(Prompt(12)); // "yes" ends all the prompts
		Assert.False(Prompt(17));
		Assert.Empty(Engine.Errors);
	}

	// The tutorial scene: player and camera for the touches, the tutorial's buttons and its graph.
	GameObject tutorial;
	PlayMakerFSM tfsm;
	TutorialPauseDlgUI pauseDlg;

	void TutorialWorld()
	{
		// The tutorial object starts inactive and is handed to the provider by name; CheckTutorial
		// is what activates it.
		tutorial = Obj("tutorialControl", active: false);
		tfsm = tutorial.AddComponent<PlayMakerFSM>();
		tutorial.AddComponent<TutorialControl>().fsm = tfsm;
		World(tutorial);
		Scene.Add<EnemyControl>("enemies");
		Obj("camera", "MainCamera").AddComponent<Camera>();
		Obj("player", "Player").AddComponent<Rigidbody2D>();
		// Touch control with rotation, a 0.3 s double-tap window and a default boundary.
		Scene.Add<PlayerControl>("playerControl", p => { p.isControll = true; p.playerRotateTouch = true; p.touchDeltaTime = 0.3f; p.boundary = new PlayerControl.Boundary(); });
		// The tutorial pause dialog, whose slider runs from 0 to 3.
		var dlgObj = Obj("tutoPauseDlg", "UIOverlap", over, false);
		pauseDlg = dlgObj.AddComponent<TutorialPauseDlgUI>();
		pauseDlg.handMsg = Obj("hand", parent: dlgObj.transform);
		pauseDlg.sensitiveSlider = dlgObj.AddComponent<Slider>();
		pauseDlg.sensitiveSlider.maxValue = 3;
		pauseDlg.sensitiveText = dlgObj.AddComponent<Text>();
		pauseDlg.fsm = tfsm;
		var tc = tutorial.GetComponent<TutorialControl>();
		// Each state tells TutorialControl the current step on entry, so the tutorial buttons act
		// only in their own step; the transitions follow the script's events in order.
		tfsm.Fsm.AddState("drag", new Do(() => tc.SetTutorialStep(0)))
			.AddState("turbo", new Do(() => tc.SetTutorialStep(1)))
			.AddState("pause", new Do(() => tc.SetTutorialStep(2)))
			.AddState("waitForSpeedOptChange", new Do(() => dlgObj.SetActive(true)))
			.AddState("wait-2Tap-right", new Do(() => { dlgObj.SetActive(false); tc.SetTutorialStep(6); }))
			.AddState("tip", new Do(() => tc.SetTutorialStep(8)))
			.AddState("help", new Do(() => tc.SetTutorialStep(11)))
			.AddState("end", new Do(() => tc.TutorialEnd()))
			.AddTransition("drag", "TOUCH", "turbo").AddTransition("turbo", "TURBO", "pause")
			.AddTransition("pause", "PAUSE", "waitForSpeedOptChange").AddTransition("waitForSpeedOptChange", "CONTROLED", "wait-2Tap-right")
			.AddTransition("wait-2Tap-right", "DOUBLETAP", "tip").AddTransition("tip", "NEXT", "help").AddTransition("help", "NEXT", "end");
		Engine.Step(0.02f);
	}

	static void Touch(TouchPhase phase, float x = 360)
	{
		// One finger at (x, 400) for one frame per call; 360 is the default x, and a drag moves it
		// to 400.
		Engine.SetTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(x, 400) });
		Engine.Step(0.02f);
	}

	static T Button<T>(string name, int step, string message) where T : Component
	{
		var b = Scene.Add<T>(name);
		// Both button types have public step and eventMessage fields, set here through reflection.
		typeof(T).GetField("step").SetValue(b, step);
		typeof(T).GetField("eventMessage").SetValue(b, message);
		return b;
	}

	[Fact]
	public void TutorialStartsForANewPlayerAdvancesOnTheScriptsEventsAndItsEndIsSaved()
	{
		Social.localUser.Authenticate(null); // signed in at the start
		Social.ReportProgress("ACHIEVEMENT_ID_TUTORIAL", 0, null); // the service's list: defined, not done
		TutorialWorld();
		var turbo = Button<TutorialTurboUI>("tutoTurbo", 1, "TURBO");
		var pauseButton = Button<TutorialPauseUI>("tutoPause", 2, "PAUSE");
		var tip = Button<TutorialTouchMessage>("tip", -1, "NEXT"); // at any step
		var helpUI = Scene.Add<TutorialHelpUI>("tutoHelp", h => { h.turboTab = new DCTab[0]; h.tipCanvas = new CanvasGroup[0]; h.tipFocusTab = h.gameObject.AddComponent<DCTab>(); });
		DataClass.Instance.gameData.GameStage = 0;
		// Stage 0 with the tutorial not yet done: CheckTutorial activates the tutorial object, and
		// its graph starts in drag.
		DataClass.Instance.CheckTutorial();
		Engine.Step(0.02f);
		Assert.True(tutorial.activeSelf);
		Assert.Equal("drag", tfsm.ActiveStateName);

		// The first drag sends TOUCH 5 seconds later.
		Touch(TouchPhase.Began); Touch(TouchPhase.Moved, 400); Touch(TouchPhase.Ended, 400);
		// The three touch frames take 0.06 s, so 4.86 s is before the 5 s delay and 5.16 s is
		// after it.
		Scene.Run(4.8f);
		Assert.Equal("drag", tfsm.ActiveStateName);
		Scene.Run(0.3f);
		Assert.Equal("turbo", tfsm.ActiveStateName);

		pauseButton.ButtonAct_Pause(); // not its step
		Assert.Equal("turbo", tfsm.ActiveStateName);
		turbo.ButtonAct_TutoTurbo();
		Assert.Equal("pause", tfsm.ActiveStateName);
		Scene.Run(0.1f);
		// The turbo button hides itself within 0.1 s of being used.
		Assert.False(turbo.gameObject.activeSelf);
		pauseButton.ButtonAct_Pause();
		Assert.Equal("waitForSpeedOptChange", tfsm.ActiveStateName);

		// The slider: the hand hides once the value really changes; releasing it goes on.
		Assert.True(pauseDlg.handMsg.activeSelf);
		// Setting 1 leaves the hand shown, so it counts as no change; 1.5 is a real change, saved
		// to the sensitivity setting and shown in the label.
		pauseDlg.sensitiveSlider.value = 1;
		pauseDlg.OnSensitiveChange();
		Assert.True(pauseDlg.handMsg.activeSelf);
		pauseDlg.sensitiveSlider.value = 1.5f;
		pauseDlg.OnSensitiveChange();
		Assert.False(pauseDlg.handMsg.activeSelf);
		Assert.Equal(1.5f, SettingData.Instance.sensitive);
		Assert.Equal("Sensitivity <color=white>1.5</color>", pauseDlg.sensitiveText.text);
		pauseDlg.SliderEnd();
		Assert.Equal("wait-2Tap-right", tfsm.ActiveStateName);

		// Two taps in 0.3 s are a double tap; taps further apart are not.
		Touch(TouchPhase.Began); Touch(TouchPhase.Ended);
		// The first and second taps start more than 0.4 s apart, which is too far; the second and
		// third start 0.04 s apart, inside the 0.3 s window, so the third tap's touch-down already
		// moves the graph on.
		Scene.Run(0.4f);
		Touch(TouchPhase.Began); Touch(TouchPhase.Ended);
		Assert.Equal("wait-2Tap-right", tfsm.ActiveStateName);
		Touch(TouchPhase.Began);
		Assert.Equal("tip", tfsm.ActiveStateName);
		Touch(TouchPhase.Ended);

		// The tip button's step of -1 accepts it at any step.
		tip.TouchEvent();
		Assert.Equal("help", tfsm.ActiveStateName);
		// The step setting stays 0 until the tutorial ends.
		Assert.Equal(0, SettingData.Instance.tutorialStep);
		// Ending saves step 1 to the settings and PlayerPrefs, reports the tutorial achievement,
		// hides the tutorial and leaves GameControl's graph in play.
		helpUI.ButtonAct_ScreenTouch();
		Assert.False(tutorial.activeSelf);
		Assert.Equal(1, SettingData.Instance.tutorialStep);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialStep"));
		IAchievement[] got = null;
		Social.LoadAchievements(a => got = a);
		Assert.True(got.Single(a => a.id == "ACHIEVEMENT_ID_TUTORIAL").completed);
		Assert.Equal("play", gc.fsm.ActiveStateName); // a normal stage goes on
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TutorialSkippedPastStageZeroAndTutorialModeStartsItAndLeavesAtTheEnd()
	{
		TutorialWorld();
		var data = DataClass.Instance;
		data.gameData.GameStage = 3;
		// Past stage 0 the tutorial is skipped and recorded as done.
		data.CheckTutorial();
		Assert.False(tutorial.activeSelf);
		Assert.Equal(1, SettingData.Instance.tutorialStep);

		// Tutorial mode starts it anyway, and ending it there sends GameControl's graph to exit.
		data.gameData.gameMode = DCGameMode.Tutorial;
		data.CheckTutorial();
		Assert.True(tutorial.activeSelf);
		TutorialControl.Instance.TutorialEnd();
		Assert.Equal("exit", gc.fsm.ActiveStateName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartGuardsKeepOneCopyOfThePersistentObjectsAndBackQuits()
	{
		StartFlag.isStart = false;
		// Scene 0 holds the start flag, a persistent managers object that gives way to an existing
		// one with the same tag, and the back-to-quit handler; scene 1 jumps to scene 0 and holds
		// a second persistent object that is also removed outside the start scene.
		Engine.RegisterScene(0, "start", () => {
			Scene.Add<StartFlag>("startFlag");
			Scene.Add<DCPersist>("managers", p => { p.gameObject.tag = "Managers"; p.removeThisIfSameTagExist = true; });
			Scene.Add<BackToQuit>("backToQuit");
		});
		Engine.RegisterScene(1, "game", () => {
			Scene.Add<JumpTo0Scene>("jump");
			Scene.Add<DCPersist>("testManagers", p => { p.gameObject.tag = "Managers"; p.killInNotStartScene = true; p.removeThisIfSameTagExist = true; });
		});
		GameObject[] Managers() => GameObject.FindGameObjectsWithTag("Managers");

		Engine.LoadScene(1); // the game scene opened without the start scene
		Engine.Step(0.02f);
		// With isStart false, scene 1 jumps to scene 0, which sets the flag; scene 1's copy is
		// removed and the start scene's managers are left.
		Assert.Equal(0, Engine.LoadedLevel);
		Assert.True(StartFlag.isStart);
		var kept = Assert.Single(Managers());
		Assert.Equal("managers", kept.name);

		// Each load gets two frames before the checks; across both loads, the first managers
		// object stays the only one and no second BackToQuit appears.
		Application.LoadLevel(1);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Assert.Equal(1, Engine.LoadedLevel);
		Assert.Same(kept, Assert.Single(Managers()));
		Application.LoadLevel(0);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Assert.Same(kept, Assert.Single(Managers()));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<BackToQuit>());

		// Escape in the start scene asks the application to quit.
		Engine.SetKey(KeyCode.Escape, true);
		Engine.Step(0.02f);
		Engine.SetKey(KeyCode.Escape, false);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}
}
