/*
 * Exercises the main menu's panels on the scene MenuScene.Start sets up, with MenuScene's helpers
 * imported statically. Each builder here makes one panel with the child objects its fields need.
 * The tests then change the user's data, press the panel's buttons, and check its texts, the
 * events sent, the toasts and the values saved under each file and key. The result tests share the
 * one GameData, which Run reinitialises and fills for each finished run before the result panel is
 * shown or re-enabled.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuScene;

/// <summary>Chapters and stages, the plane choice, weapon upgrades and the result screen.</summary>
public class MenuTests
{
	readonly UserData user;

	public MenuTests() { Scene.Fresh(); user = MenuScene.Start(); }

	/// <summary>
	/// One Animator per tab, each on a child named btn plus its index under a new RectTransform.
	/// </summary>
	static Animator[] Tabs(int n) =>
		Enumerable.Range(0, n).Select(i => Child<Animator>(Ui<RectTransform>(), "btn" + i)).ToArray();

	static (ChapterSelectUI, StageSelectUI) StagePanels()
	{
		AppData.Instance.LoadStageSprite(); // the menu graph's call on entering the stage select
		var chapter = Scene.Add<ChapterSelectUI>("chapters", c =>
		{
			(c.btnAnimator, c.selectMark, c.chapterText, c.totalScoreText) = (Tabs(4), Ui<RectTransform>(), Ui<Text>(), Ui<Text>());
		});
		var stage = Scene.Add<StageSelectUI>("stages", s =>
		{
			s.btnAnchor = Enumerable.Range(0, 11).Select(i =>
			{
				var btn = new GameObject("btn" + i).transform;
				// Every one of the 11 buttons holds the path anchor/Image-on that Thumb reads.
				var anchor = Scene.Add<DCLocalScaleAnim>("anchor", a => a.animCurve = new AnimationCurve(new Keyframe(0, 1)), btn);
				Child<Image>(anchor, "Image-on");
				return btn;
			}).ToArray();
			(s.selectMark, s.handTab, s.starObjs) = (Ui<RectTransform>(), Ui<DCTab>(), Objects(3));
			(s.stageNumText, s.bonusCoinText, s.clearTimeText, s.scoreText) = (Ui<Text>(), Ui<Text>(), Ui<Text>(), Ui<Text>());
		});
		return (chapter, stage);
	}

	/// <summary>
	/// Gives the sprite name of a button's thumbnail; a locked stage's name ends in -off, as the
	/// checks below show.
	/// </summary>
	static string Thumb(StageSelectUI s, int button) => s.btnAnchor[button].Find("anchor/Image-on").GetComponent<Image>().sprite.name;

	[Fact]
	public void ChosenChapterShowsItsStagesAndPlayStartsOnlyAnOpenStage()
	{
		// chapter 2 (stages 11..21): stage 11 cleared with two flowers in 1:02:05
		var s11 = user.stageData[11];
		(s11.On, s11.play, s11.score, s11.hour, s11.minute, s11.second) = (1, 2, 700, 1, 2, 5);
		user.stageData[20].score = 300;
		user.Lastship = 2;
		user.buyPlaneData[2].Plane = 13; // a trial plane with 3 plays left
		var (chapter, stage) = StagePanels();
		// Building the stage panels records today, in round-trip format, as the last attendance
		// day.
		Assert.Equal(DateTime.Today.ToString("o"), SettingData.Instance.lastAttendanceDay);
		Assert.Equal("Stage<size=60><color=yellow> 1</color></size>", stage.stageNumText.text);

		chapter.ButtonAct_Tab(1);
		// Choosing chapter 2 selects its first stage, 11.
		Assert.Equal(11, user.Laststage);
		Assert.Equal("Chapter <size=120><color=yellow>2</color></size>", chapter.chapterText.text);
		// The chapter total is the sum of its stage scores: 700 + 300.
		Assert.Equal("1000", chapter.totalScoreText.text);
		Assert.Equal(new[] { "off", "on", "off", "off" }, chapter.btnAnimator.Select(a => a.stateName));
		// Stage 11 is shown as the chosen stage: 1:02:05 as h:mm:ss, and two of three stars for
		// its play of 2.
		Assert.Equal(("1:02:05", "700", "+21"), (stage.clearTimeText.text, stage.scoreText.text, stage.bonusCoinText.text));
		Assert.Equal(new[] { true, true, false }, stage.starObjs.Select(o => o.activeSelf));
		// stage 12 opens because 11 was played; 13 stays locked
		Assert.Equal(("stage-12", "stage-13", "stage-14-off"), (Thumb(stage, 0), Thumb(stage, 1), Thumb(stage, 2)));

		stage.ButtonAct_Select(2);
		Assert.Equal(("00:00", "0", "+230"), (stage.clearTimeText.text, stage.scoreText.text, stage.bonusCoinText.text));
		Assert.All(stage.starObjs, o => Assert.False(o.activeSelf));
		stage.ButtonAct_Play();
		// A locked stage only raises a toast and sends no event.
		Assert.Contains(Loc("stageIsLock"), Toasts());
		Assert.Empty(Events);

		stage.ButtonAct_Select(1);
		stage.ButtonAct_Play();
		Assert.Equal(new[] { "PLAY" }, Events);
		Assert.Equal((12, 1), (DataClass.Instance.gameData.GameStage, DataClass.Instance.gameData.PlayCount));
		Assert.Equal(12, user.Laststage);
		// Starting on the trial plane uses one play, 13 to 12, and stage 12's open flag is saved
		// as 1.
		Assert.Equal((12, 1), (Saved("buyplane2", "plane"), Saved("stage12", "on")));
		Scene.Run(0.1f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChoosingAPlaneSetsLastshipAndTheLocksFollowOwnership()
	{
		var ui = Scene.Add<SelectPlaneUI>("planes", p =>
		{
			(p.btnAnimator, p.lockMark, p.selectMark) = (Tabs(7), Objects(7), Ui<Transform>());
			(p.startX, p.smallInterval, p.bigInterval) = (0, 100, 180);
		});
		// Lock mark i belongs to plane i + 1; only the first is open at the start.
		Assert.Equal(new[] { false, true, true, true, true, true, true }, ui.lockMark.Select(o => o.activeSelf));

		ui.ButtonAct_Tab(3);
		Assert.Equal(3, user.Lastship);
		// Tab 3 lights animator 2 and takes the select mark, since tab numbers run one above the
		// indices.
		Assert.Equal("on", ui.btnAnimator[2].stateName);
		Assert.Same(ui.btnAnimator[2].transform, ui.selectMark.parent);
		// From startX 0: 100 to the next button, 180 on both sides of the chosen button 2, then
		// 100 again, giving 0, 100, 280, 460, 560.
		Assert.Equal(new[] { 0f, 100, 280, 460, 560 }, ui.btnAnimator.Take(5).Select(a => ((RectTransform)a.transform.parent).anchoredPosition.x)); // wide gaps round the choice

		user.buyPlaneData[3].Plane = 1;  // owned
		user.buyPlaneData[4].Plane = 13; // on trial: still shown locked
		// Plane 3's mark, index 2, is now off; plane 4's, index 3, is still on.
		Assert.Equal(new[] { false, true, false, true }, ui.lockMark.Take(4).Select(o => o.activeSelf));
	}

	static T Weapon<T>() where T : MonoBehaviour
	{
		var cam = new GameObject("WeaponCamera");
		cam.SetActive(false);
		var wcm = cam.AddComponent<WeaponCameraManager>();
		wcm.plane = Child<PlaneManager>(wcm, "plane");
		wcm.plane.planes = new[] { Child<Transform>(wcm.plane, "ship").gameObject };
		wcm.plane.fireInterval = 1000; // the preview's shots are not part of these tests
		Provide(cam, GameObjectProvider.Instance.GetObject("mainMenu"));
		// Both weapon panels have these fields under the same names, so dynamic lets one builder
		// fill either; only the primary has turboActive.
		return Scene.Add<T>("weapon", w =>
		{
			dynamic d = w;
			(d.tutorialTab, d.levelText, d.maxMarkObj, d.upgradeCost, d.upgradeBtn) = (Ui<DCTab>(), Ui<Text>(), new GameObject("max"), Cost(), Ui<Button>());
			(d.upgrageFxPrefab, d.timeText, d.adButton, d.costObj) = (Prefab("fx"), Ui<Text>(), Ui<Button>(), new GameObject("cost"));
			Child<Text>(d.costObj.transform, "Text-coin");
			if (w is PrimaryWeaponUI p) p.turboActive = new GameObject("turbo");
		});
	}

	[Fact]
	public void WeaponUpgradeSpendsItsCostOrLeadsToTheShop()
	{
		user.Coin = 1600; // the first plane's primary steps cost 500, 1000, 2000
		var ui = Weapon<PrimaryWeaponUI>();
		Assert.Equal(("0", "500"), (ui.levelText.text, ui.upgradeCost.amountText.text));

		ui.ButtonAct_Upgrade();
		ui.ButtonAct_Upgrade();
		Assert.Equal(("2", "2000"), (ui.levelText.text, ui.upgradeCost.amountText.text));
		// 1600 − 500 − 1000 leaves 100, and the next step's 2000 is shown as the cost.
		Assert.Equal((2, 100), (user.buyPlaneData[1].Primaryweaponlv, user.Coin));
		Assert.Equal((2, 100), (Saved("buyplane1", "primaryweaponlv"), Saved("conf", "coin")));

		ui.ButtonAct_Upgrade();
		Assert.Equal(Loc("notEnoughCoin"), Shown());
		// The shop choice closes the panel and spends nothing.
		Press(0); // go to the shop
		Assert.Equal(new[] { "SHOP" }, Events);
		Assert.False(ui.gameObject.activeSelf);
		Assert.Equal((2, 100), (user.buyPlaneData[1].Primaryweaponlv, user.Coin));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PreviewedLevelsArePaidTogetherInBothCurrenciesOrNotAtAll()
	{
		user.buyPlaneData[1].Secondlyweaponlv = 3;
		(user.Coin, user.Wing) = (6400, 39); // steps 4 and 5 cost 6400 coins and 40 flowers
		var ui = Weapon<SecondaryWeaponUI>();
		ui.ButtonAct_Up();
		Assert.Equal("4", ui.levelText.text);

		ui.ButtonAct_Upgrade();
		Assert.Equal(Loc("notEnoughFlower"), Shown());
		// The other choice leaves the level and both currencies untouched, keeps the panel open
		// and sends no event.
		Press(1);
		Assert.Equal((3, 6400, 39), (user.buyPlaneData[1].Secondlyweaponlv, user.Coin, user.Wing));
		Assert.True(ui.gameObject.activeSelf);
		Assert.Empty(Events);

		user.Wing = 40;
		ui.ButtonAct_Upgrade();
		// With 40 flowers both prices are paid at once: 6400 coins and 40 flowers go to 0, and the
		// level jumps from 3 to 5.
		Assert.Equal((5, 0, 0), (user.buyPlaneData[1].Secondlyweaponlv, user.Coin, user.Wing));
		ui.ButtonAct_Down(); // never below the owned level
		Assert.Equal("5", ui.levelText.text);
		ui.ButtonAct_Up();
		// One step up from 5 shows the max mark and disables the upgrade button.
		Assert.True(ui.maxMarkObj.activeSelf);
		Assert.False(ui.upgradeBtn.interactable);
	}

	static GameResultUI Result() => Scene.Add<GameResultUI>("result", r =>
	{
		r.titleSelect = Scene.Add<DCTabSelect>("title", t => t.tabs = Objects(2));
		(r.playTimeText, r.destroyText, r.scoreText, r.coinText, r.bonusText) = (Ui<Text>(), Ui<Text>(), Ui<Text>(), Ui<Text>(), Ui<Text>());
		r.totalScoreText = Ui<Text>().gameObject.AddComponent<DCNumberCounting>();
		r.totalCoinText = Ui<Text>().gameObject.AddComponent<DCNumberCounting>();
		(r.flowerObj, r.flowerText) = (new GameObject("flower"), Ui<Text>());
	});

	static GameData Run(int stage, int clear, int seconds, bool hit = false, int score = 0, int coin = 0, int kills = 0)
	{
		var g = DataClass.Instance.gameData;
		// InitStage clears the previous run before the new values go in, since every run shares
		// the one GameData.
		g.InitStage();
		(g.GameStage, g.StageClear, g.PlayTime, g.PlaneHit, g.GetScore, g.GetCoin, g.GetDestroy) = (stage, clear, seconds, hit, score, coin, kills);
		return g;
	}

	static string[] Texts(GameResultUI r) => new[] { r.playTimeText, r.destroyText, r.scoreText, r.coinText, r.bonusText }.Select(t => t.text).ToArray();

	[Fact]
	public void ClearedStageShowsItsResultUnlocksTheNextReportsAndSaves()
	{
		Social.localUser.Authenticate(null);
		(user.Laststage, user.score, user.Coin) = (12, 5000, 100);
		Run(12, clear: 2, seconds: 125, score: 1000, coin: 55, kills: 40);
		var r = Result();
		Assert.Equal(new[] { "RESULT" }, Events);
		Assert.True(r.titleSelect.tabs[1].activeSelf);
		// score: 1000 + chapter 2's 200 + 10 for the stage + 30000 / 125 s; bonus: 10 x 3 flowers + 200
		Assert.Equal(new[] { "2:05", "40", "+1450", "+55", "+230" }, Texts(r));
		// Totals: 5000 + 1450 = 6450 points, 100 + 55 + 230 = 385 coins, and three flowers for a
		// clear without a hit.
		Assert.Equal((6450L, 385, 3), (user.score, user.Coin, user.Wing));
		Assert.Equal((1, 13), (user.stageData[13].On, user.Laststage));
		var s12 = user.stageData[12];
		// play keeps this run's three flowers as the stage's record.
		Assert.Equal((0, 2, 5, 1450, 3), (s12.hour, s12.minute, s12.second, s12.score, s12.play));
		Assert.Equal((1, 385, 1450), (Saved("stage13", "on"), Saved("conf", "coin"), Saved("stage12", "score")));
		long reported = 0;
		Social.LoadScores("YOUR_LEADERBOARD_ID", s => reported = s.Single().value);
		// The leaderboard gets the user's new total, not this run's score.
		Assert.Equal(6450L, reported);

		r.ButtonAct_gotoMain(); // not before the totals have counted up
		// 3.5 s lets both counters reach their totals, so the second gotoMain goes through.
		Scene.Run(3.5f);
		Assert.Equal(("6450", "385", "+3"), (r.totalScoreText.numLabel.text, r.totalCoinText.numLabel.text, r.flowerText.text));
		r.ButtonAct_gotoMain();
		Assert.Equal(new[] { "RESULT", "EXITGAME" }, Events);
		Assert.Equal(125, SettingData.Instance.TotalPlayTime);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ResultKeepsTheBestRecordsAndRewardsByOutcome()
	{
		var s5 = user.stageData[5];
		(s5.minute, s5.second, s5.score, s5.play, user.Laststage) = (1, 40, 2000, 3, 5);
		var r = Result();
		// Turning the panel off and on makes it read the shared GameData again.
		void Again(GameData run) { r.gameObject.SetActive(false); r.gameObject.SetActive(true); }

		Again(Run(5, clear: 1, seconds: 150, score: 100)); // the boss ran away: one flower
		Assert.Equal(new[] { "2:30", "0", "+450", "+0", "+150" }, Texts(r));
		// A slower time and a lower score leave the stage's best records as they were.
		Assert.Equal((1, 40, 2000, 3), (s5.minute, s5.second, s5.score, s5.play));
		Assert.Equal((1, 150), (user.Wing, user.Coin));

		Again(Run(5, clear: 2, seconds: 90, hit: true, score: 3000)); // faster, better, but hit: two flowers
		// Time and score are kept as separate bests. 1:30 beats 1:40, and 3483 = 3000 + 150 + 333.
		// The 150 is the stage's part: the first run's 450 less its 100 and 30000 / 150. The 333
		// is 30000 / 90 rounded down. play stays 3, the best flower count.
		Assert.Equal((1, 30, 3483, 3), (s5.minute, s5.second, s5.score, s5.play));
		Assert.Equal(3, user.Wing);

		Again(Run(20, clear: 0, seconds: 30, score: 40)); // lost: no bonus, nothing opened
		Assert.Equal(new[] { "0:30", "0", "+330", "+0", "+0" }, Texts(r));
		// A lost run opens nothing, records nothing for stage 20 and gives no flower.
		Assert.Equal((0, 0, 3), (user.stageData[21].On, user.stageData[20].score, user.Wing));
		Assert.Equal(6, user.Laststage); // the stage after 5, however often 5 is cleared
	}
}
