/*
 * Drives the game's debug panels through the test scene: weapon level, ship, stage and pattern
 * steppers, the boss-killing debug buttons, the save-data viewer, touch markers and a swinging
 * trigger. Each test builds its objects in a fresh scene, using Data for the data singletons and
 * Game for a GameControl whose graph counts the GAMEOVER and PATTERNCHANGE events it receives. The
 * panels write into a Text handed to them through their con field, which the tests read back after
 * stepping the engine and pressing buttons.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using PlayMaker = HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugPanelTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so the shared scene, the start flag and the
	/// static file cache are reset before each one.
	/// </summary>
	public DebugPanelTests() { Scene.Fresh(); StartFlag.isStart = true; ForgetFiles(); }

	/// <summary>DCFileManager keeps the files it read for the whole process, as for an app's life.</summary>
	static void ForgetFiles() =>
		typeof(DCFileManager).GetField("fileCache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Hashtable());

	/// <summary>Counts how often its state is entered.</summary>
	class Count : PlayMaker.FsmStateAction { public int n; public override void OnEnter() => n++; }

	/// <summary>The data singletons with a new player's save loaded.</summary>
	static UserData Data(bool load = true)
	{
		Scene.Add<DataClass>("data", d => d.gameData = new GameData());
		Scene.Add<SaveDataManager>("saveData");
		// With load false the save stays unread, leaving the SaveDataTest panel's own Load button
		// to read it.
		if (load) SaveDataManager.Instance.LoadData();
		return DataClass.Instance.userData;
	}

	/// <summary>GameControl with a graph that counts the GAMEOVER and PATTERNCHANGE it gets.</summary>
	static (Count over, Count pattern) Game()
	{
		var ga = Engine.MakePrefab(new GameObject("ga")).AddComponent<GoogleAnalyticsV3>();
		Count over = new Count(), pattern = new Count();
		Scene.Add<GameControl>("gameControl", g =>
		{
			g.googleAnalytics = ga;
			g.fsm = g.gameObject.AddComponent<PlayMakerFSM>();
			// Global transitions let each event reach its state from whichever state is active,
			// and every entry into over or pattern adds one to that state's Count.
			g.fsm.Fsm.AddState("play").AddState("over", over).AddState("pattern", pattern)
				.AddGlobalTransition("GAMEOVER", "over").AddGlobalTransition("PATTERNCHANGE", "pattern");
			g.fsm.Fsm.StartState = "play";
		});
		return (over, pattern);
	}

	/// <summary>
	/// Each panel type must have a con field of Text; dynamic reaches it without a shared base
	/// type, so a panel lacking it fails at run time, not at compile time.
	/// </summary>
	static T Panel<T>() where T : Component => Scene.Add<T>(typeof(T).Name, p => ((dynamic)p).con = new GameObject("text").AddComponent<Text>());
	static string Shown(Component panel) => ((Text)((dynamic)panel).con).text;

	static void Press(Action button, int times) { for (int i = 0; i < times; i++) button(); }

	[Fact]
	public void WeaponLevelPanelsStepWithinBoundsAndFollowTheShipType()
	{
		var user = Data();
		var (over, _) = Game();
		user.buyPlaneData[1].Primaryweaponlv = 3;
		user.buyPlaneData[1].Secondlyweaponlv = 2;
		var bullet = Panel<BulletLevelTest>();
		var missile = Panel<MissileLevelTest>();
		var type = Panel<BulletTypeTest>();
		Engine.Step(0.02f);
		Assert.Equal("총알레벨 : 3", Shown(bullet)); // the last ship's saved levels
		Assert.Equal("미사일레벨 : 2", Shown(missile));
		Assert.Equal("비행기 타입 : 1", Shown(type));

		Press(bullet.ButtonAct_Right, 9);
		Press(missile.ButtonAct_Right, 9);
		// Nine presses from 3 and 2 stop at 8 and 6, so presses past these caps are ignored rather
		// than wrapped.
		Assert.Equal((8, 6), (user.buyPlaneData[1].Primaryweaponlv, user.buyPlaneData[1].Secondlyweaponlv));
		Assert.Equal("미사일레벨 : 6", Shown(missile));
		Press(bullet.ButtonAct_Left, 9);
		Assert.Equal(0, user.buyPlaneData[1].Primaryweaponlv);
		Assert.Equal("총알레벨 : 0", Shown(bullet));

		// another ship: the level panels show and step that ship's saved levels
		(user.buyPlaneData[2].Primaryweaponlv, user.buyPlaneData[2].Secondlyweaponlv) = (4, 3);
		type.ButtonAct_Right();
		Assert.Equal(2, user.Lastship);
		Assert.Equal(1, over.n);
		Assert.Equal(("총알레벨 : 4", "미사일레벨 : 3"), (Shown(bullet), Shown(missile)));
		bullet.ButtonAct_Right();
		missile.ButtonAct_Right();
		// Only ship 2's levels moved; ship 1's primary keeps the 0 it was left at.
		Assert.Equal((5, 4, 0), (user.buyPlaneData[2].Primaryweaponlv, user.buyPlaneData[2].Secondlyweaponlv, user.buyPlaneData[1].Primaryweaponlv));

		Press(type.ButtonAct_Left, 3); // 1, 0, then round to 5
		Assert.Equal(5, user.Lastship);
		type.ButtonAct_Right();
		Assert.Equal(0, user.Lastship);
		Assert.Equal("비행기 타입 : 0", Shown(type));
		// One GAMEOVER per ship change: 1 earlier, 3 going left and 1 going right make 5.
		Assert.Equal(5, over.n);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StageAndPatternPanelsWrapAndSetTheGameData()
	{
		Data();
		var (_, pattern) = Game();
		var game = DataClass.Instance.gameData;
		var stage = Panel<StageLevelTest>();
		var pat = Panel<PatternLevelTest>();
		Engine.Step(0.02f);
		Assert.Equal("스테이지 : 1", Shown(stage));
		Assert.Equal(1, pattern.n);
		Assert.Equal(PatternData.dict.Count, pat.maxPattern);

		stage.ButtonAct_Left();
		// Left from stage 0 wraps to 21, and the text shows the stage plus one.
		Assert.Equal(21, game.GameStage);
		Assert.Equal("스테이지 : 22", Shown(stage));
		stage.ButtonAct_Right();
		Assert.Equal(0, game.GameStage);
		stage.ButtonAct_Right();
		Assert.Equal(1, game.GameStage);

		pat.ButtonAct_Left();
		// The left wrap from 0 lands on maxPattern itself, so pattern values run from 0 to
		// PatternData.dict.Count inclusive.
		Assert.Equal(pat.maxPattern, game.GamePattern);
		pat.ButtonAct_Right();
		Assert.Equal(0, game.GamePattern);
		pat.ButtonAct_Right();
		Assert.Equal(1, game.GamePattern);
		// Unlike the stage, the pattern text shows GamePattern as it is.
		Assert.Equal("패턴레벨 : 1", Shown(pat));
		// The PATTERNCHANGE of the first step plus one for each of the three presses.
		Assert.Equal(4, pattern.n);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DebugDataButtonsDestroyPlayerAndBossesZeroTheTimerAndJumpToTheLastPattern()
	{
		var s = StageScene.Build(new[] { 2, 1, 4, 3 }).Start(); // pattern 2 brings two mid bosses
		Text New(string n) => new GameObject(n).AddComponent<Text>();
		var gauge = Scene.Add<BossHPGaugeUI>("bossHp", g => { g.gaugeObj = new GameObject(); g.gauge = new GameObject().transform; g.bossTimeObj = new GameObject(); g.secText = New("s"); g.msText = New("ms"); });
		var panel = Scene.Add<DebugData>("debug", d => { d.MainPM = New("main"); d.SubPM = New("sub"); d.bhpUI = gauge; });
		// One resurrection in both the game data and the saved user data: the first loss is
		// survived, the second ends in over.
		s.Data.Resurrection = s.data.userData.Resurrection = 1;
		// Steps 20 ms frames until done holds, at most 600 of them (12 s of game time), and fails
		// the test if it still does not.
		void Until(Func<bool> done) { for (int i = 0; i < 600 && !done(); i++) Engine.Step(0.02f); Assert.True(done()); }

		Until(() => s.enemies.bossObjs.Count == 2);
		panel.ButtonAct_Destroy();
		Assert.False(s.model.activeSelf);
		Assert.Empty(s.enemies.bossObjs); // both bosses, so the next pattern comes
		Assert.Equal(1, s.Data.GamePattern);
		Scene.Run(2.1f);
		Assert.True(s.model.activeSelf); // back on its resurrection

		Until(() => s.Boss != null);
		panel.ButtonAct_Destroy3();
		Assert.Equal(3, s.Data.GamePattern); // the last of the order, skipping 4
		Assert.Equal("boss", s.game.fsm.ActiveStateName);
		Until(() => s.Boss != null && s.Boss.bossType == "BOSS");
		Engine.Step(0.02f);
		Assert.Equal("StageClear : 0", panel.MainPM.text);

		panel.ButtonAct_Destroy2();
		Engine.Step(0.02f);
		Assert.False(s.model.activeSelf);
		Assert.Equal("runaway", s.story.fsm.ActiveStateName); // the boss timer ran out
		Engine.Step(0.02f);
		Assert.Equal("StageClear : 1", panel.MainPM.text);
		Scene.Run(2.1f);
		Assert.Equal("over", s.game.fsm.ActiveStateName); // no resurrection left
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SaveDataTestButtonsLoadSaveAndShowTheDictionaries()
	{
		SaveDataTest panel = null;
		// Each press is followed by one frame so the panel can act on it before its text is read
		// back.
		string Click(string label) { GUI.Press(label); Engine.Step(0.02f); return panel.stringToEdit; }
		void Launch() { Data(load: false); panel = Scene.Add<SaveDataTest>("saveTest"); Click("Load"); }

		Launch();
		Assert.Contains("on_0:1;  play_0:0; on_1:0;", Click("stage")); // a new player's save
		Assert.Contains("plane_0:0;", Click("plane"));
		Click("Save"); // every stage and plane opened, and written
		Assert.Contains("on_32:1;", Click("stage"));

		ForgetFiles(); // the next launch reads the file
		Engine.Reset();
		Launch();
		Assert.Contains("on_1:1;", Click("stage"));
		// The stage text read just before is still in stringToEdit, so this check needs no new
		// click.
		Assert.Contains("on_32:1;", panel.stringToEdit);
		Assert.Contains("plane_0:1;  primaryweaponlv_0:0;  secondlyweaponlv_0:0; plane_1:1;", Click("plane"));
		Assert.Contains("coin:0;  wing:0;", Click("conf"));
		// The player entry ends the text, with no separator after its last value.
		Assert.EndsWith("laststage:0;  lastship:1;  powerlevel:1;  shield:0;  resurrection:0", Click("player"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TouchTestPutsTwoMarkersUnderTwoFingers()
	{
		// On this 400 by 800 screen the touch at the centre lands on world 0, 0, and 200 pixels
		// map to 2.5 world units both across and up, as the expected positions show.
		Engine.SetScreen(400, 800, 160);
		var cam = Scene.Add<Camera>("camera", c => { c.gameObject.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -10); });
		var marks = new[] { new GameObject("m0").transform, new GameObject("m1").transform };
		Scene.Add<TouchTest>("touch", t => t.obj = marks);

		Engine.SetTouches(new Touch { fingerId = 3, position = new Vector2(200, 400), phase = TouchPhase.Began },
			new Touch { fingerId = 4, position = new Vector2(400, 800), phase = TouchPhase.Began });
		Engine.Step(0.02f);
		// Markers follow the touches' order, not their fingerId: ids 3 and 4 move markers 0 and 1,
		// and both sit at z -1 though the camera is at -10.
		Assert.Equal(new Vector3(0, 0, -1), marks[0].position);
		Assert.Equal(new Vector3(2.5f, 5, -1), marks[1].position);
		Engine.SetTouches(new Touch { fingerId = 3, position = new Vector2(0, 0), phase = TouchPhase.Moved },
			new Touch { fingerId = 4, position = new Vector2(200, 600), phase = TouchPhase.Ended });
		Engine.Step(0.02f);
		Assert.Equal(new Vector3(-2.5f, -5, -1), marks[0].position);
		// A touch in its Ended phase still moves its marker.
		Assert.Equal(new Vector3(0, 2.5f, -1), marks[1].position);
		Engine.Step(0.02f); // no touches: they stay
		Assert.Equal(new Vector3(0, 2.5f, -1), marks[1].position);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TriggerTestSwingsAndLogsWhatItMeets()
	{
		var wall = Scene.Add<BoxCollider2D>("wall");
		Scene.Add<TriggerTest>("swing", t => { t.transform.position = new Vector3(5, 0, 0); t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true; });
		var log = new StringWriter();
		var stdout = Console.Out;
		// Console output is captured so the log lines can be counted; the finally restores it so a
		// failing run does not leave later tests writing into the capture.
		Console.SetOut(log);
		try { Scene.Run(5f); }
		finally { Console.SetOut(stdout); }
		// x = 5 cos t: it reaches the wall once on the way to -5 and once on the way back
		Assert.Equal(2, log.ToString().Split("OnTriggerEnter2Dwall").Length - 1);
		Assert.Empty(Engine.Errors);
	}
}
