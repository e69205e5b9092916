/*
 * Drives whole stage scenarios of the shooter through a simulated engine. Each test builds a stage
 * with StageScene.Build, moves time forward in 0.02 s frames or longer Scene.Run spans, and checks
 * spawns, boss fights, plane control, damage, rewards and the background. The constructor calls
 * Scene.Fresh so every test starts from an empty scene, and Dispose clears the static pause
 * handler a test leaves behind. Small helpers spawn enemy shots from a fixed gun, feed
 * single-finger touches, wait for a condition with a time cap and compare positions within a
 * tolerance. Every test ends by requiring that the engine logged no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests : IDisposable
{
	public StageTests() { Scene.Fresh(); }
	public void Dispose() => GameControl.OnPause = default; // the plane's laser listens while enabled

	/// <summary>
	/// Counts the T components that FindObjectsOfType returns; Unity leaves out inactive objects
	/// here, so a deactivated shot drops out of the count.
	/// </summary>
	static int Active<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Length;
	static T New<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();
	/// <summary>
	/// Steps 0.02 s at a time until done() holds or max seconds pass, then asserts done(). A
	/// condition that is never reached fails the test instead of hanging it; with the default cap
	/// of 10 s that is at most 500 frames.
	/// </summary>
	static void Until(Func<bool> done, float max = 10) { for (float t = 0; t < max && !done(); t += 0.02f) Engine.Step(0.02f); Assert.True(done()); }
	/// <summary>
	/// Two positions count as equal when less than 0.001 apart, and the failure message prints both
	/// vectors.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 1e-3f, $"{want} {got}");
	/// <summary>
	/// Sets a single touch with finger id 1 in the given phase at that screen pixel, then advances
	/// one 0.02 s frame so the input is read.
	/// </summary>
	static void Touch(TouchPhase phase, float x, float y) { Engine.SetTouches(new Touch { fingerId = 1, phase = phase, position = new Vector2(x, y) }); Engine.Step(0.02f); }
	static Transform Shoot(string prefab, int pow) // from a gun 2 units above the plane, pointing down
	{
		var gun = new GameObject("gun").transform; gun.position = new Vector3(0, -1, 0); gun.rotation = Quaternion.Euler(0, 0, 180);
		// The shot comes from the pool at the gun's position and rotation with no parent, and its
		// BossFire carries the damage as pow and a speed of 10.
		var t = PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject(prefab), gun.position, gun.rotation, null);
		var op = new BossFire { pow = pow, speed = 10 };
		// A bullet needs only the fire settings; a laser also gets the gun as its anchor and a
		// callback that does nothing.
		if (prefab == "eb") t.GetComponent<EnemyBulletManager>().Init(op); else t.GetComponent<EnemyLaserManager>().Init(op, gun, _ => { });
		return t;
	}

	[Fact]
	public void PatternSpawnsWavesOnTimeAndEnemiesFallToBullets()
	{
		// The array lists the stage's patterns in order, so GamePattern starts at the first one,
		// 1.
		var s = StageScene.Build(new[] { 1, 2 }).Start();
		Assert.Equal(1, s.Data.GamePattern);
		// 0.46 s is just before the first group is due at 0.5 s, and the next 0.1 s takes the
		// clock just past it.
		Scene.Run(0.46f);
		Assert.Empty(s.enemies.enemyObjs);
		// Kills are added back in, so enemies already shot down still count as spawned.
		Scene.Run(0.1f);
		Assert.Equal(3, s.enemies.enemyObjs.Count + s.Data.GetDestroy); // pd001: after 0.5 s a 3 x 1 group, then two more 1.5 s apart
		Scene.Run(1.5f);
		// At 2.06 s the second group of three has come (0.5 + 1.5 = 2 s), which makes 6.
		Assert.Equal(6, s.enemies.enemyObjs.Count + s.Data.GetDestroy);
		Assert.True(s.Data.GetDestroy >= 1); // the ones in the plane's line of fire
		// The boss is due at 3 s: there is none at 2.96 s and exactly one at 3.06 s.
		Scene.Run(0.9f);
		Assert.Empty(s.enemies.bossObjs);
		Scene.Run(0.1f);
		Assert.Single(s.enemies.bossObjs); // 3 s after the pattern started
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AStageWithOneEnemyTypeAlwaysGetsThatType()
	{
		StageScene.Build(new[] { 1 });
		var only = EnemyPrefabProvider.Instance.stageEnemy[0].enemy[0];
		EnemyPrefabProvider.Instance.stageEnemy[0].enemy = new[] { only };
		// Each call must return the only entry even when its roll fails. With 15 % of rolls
		// failing, the chance that all 200 succeed is 0.85^200, about 8e-15, so the failing branch
		// is certain to be hit.
		for (int i = 0; i < 200; i++) Assert.Same(only, EnemyPrefabProvider.Instance.GetStageEnemy(0)); // stage 0: 15 % of rolls fail
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BossFiresEachFireType()
	{
		// Every fire type uses a 2 s interval, so all six fire for the first time together 2 s
		// after the boss appears; "eb" gives bullets and "el" the laser.
		Func<BossFireType, string, BossFire> f = (t, n) => new BossFire { fireInterval = 2, fireType = t, fireName = n };
		var s = StageScene.Build(new[] { 1, 2 }, f(BossFireType.nomal, "eb"), f(BossFireType.five, "eb"), f(BossFireType.six, "eb"),
			f(BossFireType.circle, "eb"), f(BossFireType.two, "eb"), f(BossFireType.laser, "el")).Start();
		Until(() => s.Boss != null);
		// 1.96 s is one frame short of the first volley.
		Scene.Run(1.96f);
		Assert.Equal(0, Active<EnemyBulletManager>());
		Scene.Run(0.06f); // 2 s after it appears: one, five, six, the first of the circle and of the spread
		Assert.Equal(1 + 5 + 6 + 1 + 1, Active<EnemyBulletManager>());
		Assert.Equal(1, Active<EnemyLaserManager>());
		Assert.True(s.Boss.GetComponentInChildren<BossLookat>().freezing); // still while its laser is out
		Scene.Run(1.2f); // the circle's 12 and the spread's 9
		Assert.Equal(1 + 5 + 6 + 12 + 9, Active<EnemyBulletManager>());
		Assert.Equal(20, UnityEngine.Object.FindObjectOfType<EnemyBulletManager>().pow); // stage 0's base damage
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BossDeathChangesPatternAndEndBossDeathClearsStage()
	{
		var s = StageScene.Build(new[] { 1, 2 }).Start();
		Until(() => s.Boss != null);
		// Score and kills are taken before the fight, so the final check counts only what the two
		// boss kills and later enemies add.
		float score = s.Data.GetScore; int kills = s.Data.GetDestroy;
		// With hp 1 left, the plane's own fire ends the boss on its next hit.
		s.Boss.hp = 1;
		Until(() => s.Boss == null);
		// Killing the mid boss moves to pattern 2, while the story FSM stays in play and the game
		// FSM in its boss state.
		Assert.Equal(2, s.Data.GamePattern);
		Assert.Equal("play", s.story.fsm.ActiveStateName);
		Assert.Equal("boss", s.game.fsm.ActiveStateName);
		// 6.9 s is just short of the 7 s warning, and the next 0.2 s passes it.
		Scene.Run(6.9f);
		Assert.Empty(s.enemies.bossObjs); // the end boss comes after 7 s of warning
		Scene.Run(0.2f);
		Assert.Equal("BOSS", s.Boss.bossType);
		s.Boss.hp = 1;
		Until(() => s.Boss == null);
		// StageClear 2 marks the stage as cleared; the timed-out runaway test below leaves it at
		// 1.
		Assert.Equal(2, s.Data.StageClear);
		Assert.Equal("clear", s.story.fsm.ActiveStateName);
		Assert.True(s.Data.GetScore - score >= 3500 && s.Data.GetDestroy - kills >= 2);
		float y = s.plane.transform.position.y;
		// 1.6 s covers the 1.5 s exit move, and the 49-unit threshold sits just under its 50
		// units.
		Scene.Run(1.6f);
		Assert.True(s.plane.transform.position.y > y + 49); // PlayerMoveToOut: 50 units up in 1.5 s
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlaneFollowsDragWithinBoundsAndDoubleTapRolls()
	{
		var s = StageScene.Build(new[] { 1 });
		// AppearPlane brings the plane in and 1.1 s lets that finish. Camera follow is switched
		// off so that a pixel delta maps to the same world distance in the checks below.
		s.game.AppearPlane(); Scene.Run(1.1f);
		s.game.SetCameraFollowMove(false);
		SettingData.Instance.sensitive = 1.5f;
		Touch(TouchPhase.Began, 360, 640);
		Touch(TouchPhase.Moved, 360 + 128, 640 - 64); // 128 px is one unit on a 720 x 1280 screen of half height 5
		// The delta (128, -64) px is (1, -0.5) units, and sensitivity 1.5 makes that (1.5, -0.75).
		// From the start at (0, -3) this gives (1.5, -3.75).
		Near(new Vector3(1.5f, -3.75f, 0), s.plane.transform.position);
		Touch(TouchPhase.Moved, 720, 0);
		// The drag to pixel (720, 0) is clamped: the half width is 5 × 720 / 1280 = 2.8125 and the
		// bottom is -5.
		Near(new Vector3(2.8125f, -5, 0), s.plane.transform.position); // the screen's edge
		Touch(TouchPhase.Ended, 720, 0);
		Scene.Run(0.5f);
		// Two tap pairs in back-to-back frames at x = 500, right of the 360 px midline, make a
		// double tap.
		Touch(TouchPhase.Began, 500, 500); Touch(TouchPhase.Ended, 500, 500);
		Touch(TouchPhase.Began, 500, 500); Touch(TouchPhase.Ended, 500, 500);
		Scene.Run(1f);
		Assert.Equal(90, s.plane.transform.eulerAngles.z, 3); // on the right half it rolls to the right
		// The roll turns the plane without moving it from the edge.
		Near(new Vector3(2.8125f, -5, 0), s.plane.transform.position);
		Scene.Run(0.5f);
		Touch(TouchPhase.Began, 500, 500); Touch(TouchPhase.Ended, 500, 500);
		Scene.Run(0.5f);
		Touch(TouchPhase.Began, 500, 500); Touch(TouchPhase.Ended, 500, 500);
		Scene.Run(1f);
		Assert.Equal(90, s.plane.transform.eulerAngles.z, 3); // two taps 0.5 s apart are not a double tap
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithoutATutorialTouchAndEditorMouseSteerThePlane()
	{
		var s = StageScene.Build(new[] { 1 });
		SettingData.Instance.tutorialStep = 0; TutorialControl.Instance = null; // a normal game before the tutorial: no tutorial in the scene
		s.game.AppearPlane(); Scene.Run(1.1f);
		s.game.SetCameraFollowMove(false);
		Touch(TouchPhase.Began, 360, 640);
		Touch(TouchPhase.Moved, 360 + 128, 640);
		Touch(TouchPhase.Ended, 360 + 128, 640);
		// With no sensitivity set, a 128 px drag moves exactly one unit, from (0, -3) to (1, -3).
		Near(new Vector3(1, -3, 0), s.plane.transform.position);
		Engine.SetPlatform(RuntimePlatform.WindowsEditor, true); // in the editor the mouse drags
		Engine.SetMousePosition(new Vector3(360, 640, 0)); Engine.SetMouseButton(0, true); Engine.Step(0.02f);
		// The mouse, held down, moves 128 px left, and the plane goes back one unit to x = 0.
		Engine.SetMousePosition(new Vector3(360 - 128, 640, 0)); Engine.Step(0.02f);
		Near(new Vector3(0, -3, 0), s.plane.transform.position);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnemyBulletsAndLasersHurtThePlaneAndTheGaugeFollows()
	{
		var s = StageScene.Build(new[] { 1 });
		s.game.AppearPlane(); Scene.Run(1.1f);
		// The gauge bar is a DCGaugeLerpAnim on a bare Image, and PlaneHPGaugeUI is built with it
		// wired in.
		var bar = New<Image>().gameObject.AddComponent<DCGaugeLerpAnim>();
		Scene.Add<PlaneHPGaugeUI>("hp", g => g.gaugeLerpImg = bar);
		var b = Shoot("eb", 20);
		Scene.Run(0.5f);
		// A pow 20 bullet takes hp from 200 to 180, so the gauge reads 180 / 200 = 0.9.
		Assert.Equal(180, s.plane.hp);
		Assert.Equal(0.9f, bar.val, 3);
		Assert.False(b.gameObject.activeSelf);
		Assert.True(s.Data.PlaneHit);
		Shoot("el", 30); // 1 s of warning, then 2 s of beam
		Scene.Run(0.9f);
		// At 0.9 s the laser is still in its 1 s warning and does no damage; by 1.1 s the beam has
		// hit once for 30.
		Assert.Equal(180, s.plane.hp);
		Scene.Run(0.2f);
		Assert.Equal(150, s.plane.hp);
		Scene.Run(2f);
		Assert.Equal(120, s.plane.hp); // again a second later, while it stays on the plane
		// 120 / 200 = 0.6.
		Assert.Equal(0.6f, bar.val, 3);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShieldOrDodgeAvoidsTheHit()
	{
		var s = StageScene.Build(new[] { 1 });
		s.game.AppearPlane(); Scene.Run(1.1f);
		// The shield is counted both in the stage data and in the saved user data, and both must
		// drop to 0 when it is used.
		s.Data.Shield = s.data.userData.Shield = 1;
		var b = Shoot("eb", 20);
		Scene.Run(0.5f);
		Assert.Equal(200, s.plane.hp);
		Assert.False(b.gameObject.activeSelf); // the shield took it
		Assert.Equal(0, s.Data.Shield); Assert.Equal(0, s.data.userData.Shield);
		// With dodge 100 the shot misses and keeps flying below the plane at y = -3.
		PlaneData.list[0].dodge = 100;
		b = Shoot("eb", 20);
		Scene.Run(0.5f);
		Assert.Equal(200, s.plane.hp);
		Assert.True(b.gameObject.activeSelf && b.position.y < -4); // dodged: it flies on
		Assert.False(s.Data.PlaneHit);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AtZeroHpAHeldResurrectionIsUsedElseGameOver()
	{
		var s = StageScene.Build(new[] { 1 });
		s.game.AppearPlane(); Scene.Run(1.1f);
		s.Data.Resurrection = s.data.userData.Resurrection = 1;
		// A 300 pow shot is more than the 200 hp, and hp stops at 0 rather than going negative.
		Shoot("eb", 300);
		Scene.Run(0.5f);
		Assert.Equal(0, s.plane.hp);
		Assert.False(s.model.activeSelf);
		// 1.8 s later the model is back with full hp, and both counts of the held resurrection are
		// spent.
		Scene.Run(1.8f);
		Assert.True(s.model.activeSelf);
		Assert.Equal(200, s.plane.hp);
		Assert.Equal(0, s.Data.Resurrection); Assert.Equal(0, s.data.userData.Resurrection);
		Scene.Run(1.1f);
		Assert.True(s.plane.isFire);
		// With no resurrection left, a second lethal shot ends the game and takes away control.
		Shoot("eb", 300);
		Scene.Run(2.5f);
		Assert.Equal("over", s.game.fsm.ActiveStateName);
		Assert.False(s.control.IsControll);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TurboChargesInControlAndATapFiresTheLaserAtTheBoss()
	{
		var s = StageScene.Build(new[] { 1 }).Start(); // one pattern: the end boss comes after 7 s
		var turbo = Scene.Add<TurboWeaponGaugeCircleUI>("turbo", g => {
			g.gameObject.AddComponent<Button>(); g.gaugeBack = New<Image>(); g.gaugeFront = New<Image>(); g.gaugeEffect = New<Image>(); g.arrowHead = New<Image>();
			g.arrowHeadAnchor = new GameObject().transform; g.gaugeColor = new Color[3]; g.activeMarkObj = new GameObject(); g.activeNumText = New<Text>(); g.chargeAnimTab = New<DCTab>();
		});
		var button = turbo.GetComponent<Button>();
		button.onClick.AddListener(turbo.ButtonAct_PowerUse);
		// Time out of control does not charge: after 5 s without control, the button is still off
		// at 19.5 s of control and on at 20.1 s.
		s.game.SetPlayerControl(false);
		Scene.Run(5f);
		s.game.SetPlayerControl(true);
		Scene.Run(19.5f);
		Assert.False(button.interactable);
		Scene.Run(0.6f); // Powerlevel 1: one stage after 20 s in control
		Assert.True(button.interactable);
		Assert.False(s.laser.gameObject.activeSelf);
		// Boss hp before the beam, so the damage of one second of beam can be measured.
		int hp = s.Boss.hp;
		button.onClick.Invoke();
		Assert.Equal(1, s.Data.PowerMode);
		Scene.Run(1f);
		Assert.True(s.laser.gameObject.activeSelf);
		Assert.True(((Vector2)(s.laser.obj[5].position - s.Boss.transform.position)).magnitude < 0.2f); // the beam's end homes on the boss
		Assert.True(hp - s.Boss.hp > 300, $"{hp - s.Boss.hp}"); // 390 a second in power mode
		Scene.Run(9.1f); // drains 2 a second
		Assert.Equal(0, s.Data.PowerMode);
		Assert.False(s.laser.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheBeamStopsAtTheNearerOfTwoBossesAndComesBackWhenItLeaves()
	{
		var s = StageScene.Build(new[] { 1 }).Start();
		// The beam is switched on directly, without turbo, and gets one frame to settle.
		s.laser.gameObject.SetActive(true);
		Engine.Step(0.02f);
		// Plain transforms placed straight above the beam's origin at the given height.
		Transform At(float y) { var t = new GameObject("boss").transform; t.position = s.laser.transform.position + new Vector3(0, y, 0); return t; }
		Transform near = At(3), far = At(6);
		s.laser.LaserHit(near);
		s.laser.LaserHit(far);
		Engine.Step(0.02f);
		// With hits registered at heights 3 and 6, the beam's end stops at local 2.5, in front of
		// the nearer one; the later, farther hit does not replace it.
		Assert.Equal(2.5f, s.laser.obj[5].localPosition.y, 3);
		s.laser.LaserHitEnd(near);
		Engine.Step(0.02f);
		Assert.Equal(10f, s.laser.obj[5].localPosition.y, 3); // full length again
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BossTimerRunsOutAndTheBossRunsAway()
	{
		var s = StageScene.Build(new[] { 1 }).Start();
		// BossHPGaugeUI gets every part it touches, so its gauge can show when the boss arrives.
		var ui = Scene.Add<BossHPGaugeUI>("bossHp", g => { g.gaugeObj = new GameObject(); g.gauge = new GameObject().transform; g.bossTimeObj = new GameObject(); g.secText = New<Text>(); g.msText = New<Text>(); });
		Until(() => s.Boss != null);
		Assert.True(ui.gaugeObj.activeSelf);
		var boss = s.Boss;
		// The boss timer: the story is still in play at 59.5 s and has turned to runaway by 60.1
		// s.
		Scene.Run(59.5f, 0.05f);
		Assert.Equal("play", s.story.fsm.ActiveStateName);
		Scene.Run(0.6f);
		Assert.Equal("runaway", s.story.fsm.ActiveStateName);
		// Running away leaves StageClear at 1, not the 2 that a kill gives.
		Assert.Equal(1, s.Data.StageClear);
		Scene.Run(5f);
		Assert.Equal("result", s.story.fsm.ActiveStateName); // it flew off the top
		Assert.True(boss.transform.position.y > 13.68f);
		Assert.Empty(s.enemies.enemyObjs);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABossThatCameUpFromBelowAlsoRunsAwayOffTheTop()
	{
		var s = StageScene.Build(new[] { 4, 1 }).Start(); // pd004's mid boss enters from below
		Until(() => s.Boss != null);
		var boss = s.Boss;
		// RUNAWAY is sent by hand instead of waiting out the timer.
		s.story.fsm.SendEvent("RUNAWAY");
		Until(() => s.story.fsm.ActiveStateName == "result");
		Assert.True(boss.transform.position.y > 13.68f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ScoreKillsPlayTimeAndCoinsCount()
	{
		var s = StageScene.Build(new[] { 1, 2 }).Start();
		var ui = Scene.Add<PropertyUI>("prop", p => { p.shieldText = New<Text>(); p.resurrectionText = New<Text>(); p.playTimeText = New<Text>(); p.scoreText = New<Text>(); p.coinText = New<Text>(); });
		Until(() => s.Boss != null);
		s.Boss.hp = 1;
		Until(() => s.Boss == null);
		// Firing stops so that no new kills change the counts while the pickups fly to the plane.
		s.plane.isFire = false;
		Scene.Run(3f);
		int kills = s.Data.GetDestroy;
		Assert.True(kills > 1);
		// Kills include the mid boss. For example, 4 kills give 3 × 10 + 500 = 530 score and 3 +
		// 50 = 53 coins.
		Assert.Equal(10 * (kills - 1) + 500, s.Data.GetScore); // enemies 10, the mid boss 500
		Assert.Equal(kills - 1 + 50, s.Data.GetCoin); // 1 and 50 coins, once the pickups reach the plane
		Assert.Equal(s.Data.GetScore.ToString(), ui.scoreText.text);
		Assert.Equal(s.Data.GetCoin.ToString(), ui.coinText.text);
		// PlayTime counts whole seconds from scene time 1.12 s, and the UI shows it after "0:" as
		// two digits.
		Assert.Equal((int)(Time.time - 1.12f), s.Data.PlayTime);
		Assert.Equal(string.Format("0:{0:00}", s.Data.PlayTime), ui.playTimeText.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CoinDropSplitsARewardIntoPickups()
	{
		var s = StageScene.Build(new[] { 1 });
		var got = new List<int>(); int last = 0;
		// Each coin change records its increase, so got lists the value of every pickup as it
		// lands.
		s.Data.OnGetCoinChange.OnAction += v => { got.Add(v - last); last = v; };
		// n(count, each) makes count copies of each.
		Func<int, int, int[]> n = (count, each) => Enumerable.Repeat(each, count).ToArray();
		// 250 = 20 × 12 + 10; 120 = 20 × 6; 47 = 10 × 4 + 7 × 1; 105 = 10 × 10 + 5 × 1; 0 makes no
		// pickups.
		foreach (var (coin, want) in new[] { (250, n(20, 12).Append(10)), (120, n(20, 6)), (47, n(10, 4).Concat(n(7, 1))), (105, n(10, 10).Concat(n(5, 1))), (0, n(0, 0)) })
		{
			got.Clear();
			s.control.CoinDrop(coin, Vector3.zero);
			Scene.Run(4f);
			// Both sides are sorted because pickups may land in any order.
			Assert.Equal(want.OrderBy(x => x), got.OrderBy(x => x));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackgroundFollowsTheStage()
	{
		var s = StageScene.Build(new[] { 1 });
		var bg = Scene.Add<BGMatAnim>("bg", b => { b.rend = b.gameObject.AddComponent<MeshRenderer>(); b.rend.sharedMaterial = new Material(); b.speed1 = new Vector2(0.1f, 0); b.speed3 = new Vector2(0.05f, 0); });
		// The material follows GameStage at once, without waiting for a frame.
		Assert.Same(AppData.Instance.stageData[0].bgMAt, bg.rend.sharedMaterial);
		s.Data.GameStage = 1;
		Assert.Same(AppData.Instance.stageData[1].bgMAt, bg.rend.sharedMaterial);
		Engine.Step(0.02f);
		s.plane.transform.position += new Vector3(2, 0, 0);
		Engine.Step(0.02f);
		// Moving 2 units right with speed1.x 0.1 scrolls _MainTex by 0.2, and speed3.x 0.05
		// scrolls _Cloud by 0.1.
		Assert.Equal(0.2f, AppData.Instance.stageData[1].bgMAt.offsets["_MainTex"].x, 4); // scrolls with the plane
		Assert.Equal(0.1f, AppData.Instance.stageData[1].bgMAt.offsets["_Cloud"].x, 4); // and so does the cloud layer
		Assert.Empty(Engine.Errors);
	}
}
