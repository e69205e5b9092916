/*
 * Builds the stage scene in code. Build resets static game state, creates each object and fills
 * its fields, and keeps the player inactive until it is fully wired. It registers the game and
 * storyboard state graphs, whose Call actions run GameControl methods as states are entered, then
 * steps once so every Start runs. Start plays the fly-in and then sends START, which enters the
 * play state and creates the enemies. Tests reach the main components through the public fields.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

// The stage scene as the editor holds it: data singletons, camera, the player plane with its laser,
// the enemy, boss, bullet, laser and coin prefabs, the screen's bullet borders, and the storyboard and
// game graphs with the transitions the code sends. Call Scene.Fresh() first.
class StageScene
{
	/// <summary>A graph action that calls one of the game's methods (GameControl's, as in the scene) on entering its state.</summary>
	class Call : FsmStateAction { readonly Action a; public Call(Action a) { this.a = a; } public override void OnEnter() => a(); }

	public DataClass data; public PlaneManager plane; public PlayerControl control; public Curver laser;
	public EnemyControl enemies; public GameControl game; public StoryboardManager story; public GameObject model;
	public GameData Data => data.gameData;
	/// <summary>
	/// Null until EnemyControl holds a boss object. When it holds several, only the first is used.
	/// </summary>
	public BossManager Boss => enemies.bossObjs.Count > 0 ? enemies.bossObjs[0].GetComponent<BossManager>() : null;

	/// <summary>
	/// The object is registered through Engine.MakePrefab. A positive size also adds a square
	/// trigger of that side.
	/// </summary>
	public static GameObject Prefab(string name, string tag = "Untagged", float size = 0)
	{
		var go = Engine.MakePrefab(new GameObject(name)); go.tag = tag;
		if (size > 0) Trigger(go, size);
		return go;
	}
	/// <summary>
	/// The collider is returned so callers such as the borders can resize it.
	/// </summary>
	public static BoxCollider2D Trigger(GameObject go, float size) { var c = go.AddComponent<BoxCollider2D>(); c.isTrigger = true; c.size = new Vector2(size, size); return c; }
	public static T Child<T>(GameObject parent, string name, Vector3 pos = default) where T : Component
	{
		var go = new GameObject(name); go.transform.SetParent(parent.transform, false); go.transform.localPosition = pos;
		// Every GameObject already has a Transform, so asking for one returns it instead of adding
		// another.
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	/// <summary>patterns: AppData's pattern order of stage 0; fire: the bosses' fire options (none by default).</summary>
	public static StageScene Build(int[] patterns, params BossFire[] fire)
	{
		// These statics outlive a scene, so a pause or handler left by an earlier test would
		// otherwise carry over.
		StartFlag.isStart = true; GameControl.pauseDepth = 0; GameControl.OnPause = default;
		var s = new StageScene();
		var fx = Prefab("fx");
		Scene.Add<AudioProvider>("audio"); Scene.Add<SaveDataManager>("save");
		var set = Scene.Add<SettingData>("setting"); set.tutorialStep = 1; set.effectVolume = 0;
		// DataInit runs before gameData is replaced with a new GameData and its stage is
		// initialised.
		s.data = Scene.Add<DataClass>("data"); s.data.DataInit(); s.data.gameData = new GameData(); s.data.gameData.InitStage();
		// PlaneData.list is read through the type, so this zero dodge on the first plane also
		// applies to later code in the same run.
		PlaneData.list[0].dodge = 0;
		// Both stages need a background material, but only stage 0 gets the pattern order.
		Scene.Add<AppData>("app", a => a.stageData = new[] { new StageData { patternOrder = patterns, bgMAt = new Material() }, new StageData { bgMAt = new Material() } });
		Scene.Add<Camera>("cam", c => { c.tag = "MainCamera"; c.orthographicSize = 5; c.transform.position = new Vector3(0, 0, -10); });
		// The four borders sit at y ±9 and x ±6, outside the 10-unit-tall camera view. Top and
		// bottom are 14 × 2, the sides 2 × 20.
		foreach (var p in new[] { new Vector3(0, 9, 0), new Vector3(0, -9, 0), new Vector3(6, 0, 0), new Vector3(-6, 0, 0) })
			Scene.Add<BulletDestroy>("border", b => { b.transform.position = p; Trigger(b.gameObject, 2).size = p.x == 0 ? new Vector2(14, 2) : new Vector2(2, 20); });
		// player
		var player = new GameObject("player"); player.SetActive(false); player.tag = "Player";
		s.model = Child<TiltManager>(player, "model").gameObject;
		// Trigger contacts in 2D physics need a Rigidbody2D on one side. The player carries it, so
		// bullet prefabs can go without.
		Trigger(player, 0.5f); player.AddComponent<Rigidbody2D>();
		var bullet = Prefab("pb", "bullet", 0.3f); var pbm = bullet.AddComponent<BulletManager>(); pbm.nonTargeted = true; pbm.speed = 20;
		var lz = new GameObject("laser"); lz.SetActive(false); lz.transform.SetParent(player.transform, false);
		lz.AddComponent<LineRenderer>(); lz.AddComponent<AudioSource>();
		var cv = s.laser = lz.AddComponent<Curver>(); cv.smoothLine = 2; cv.materials = new[] { new Material(), new Material() };
		cv.obj = new Transform[6];
		// The six points lie 2 units apart up the laser, ending at y = 10, which matches the end
		// point's maxY.
		for (int i = 0; i < 6; i++) cv.obj[i] = Child<Transform>(lz, "p" + i, new Vector3(0, i * 2, 0));
		var ep = cv.obj[5].gameObject.AddComponent<EndPoint>(); ep.maxY = 10; ep.angle = 30;
		cv.laserPointer = new LaserPointer[2];
		// Each LaserPointer gets two particle systems, one on itself and one on a child.
		for (int i = 0; i < 2; i++) { var lp = cv.laserPointer[i] = Child<LaserPointer>(lz, "lp" + i); lp.ps = new[] { lp.gameObject.AddComponent<ParticleSystem>(), Child<ParticleSystem>(lp.gameObject, "ps") }; }
		s.plane = player.AddComponent<PlaneManager>();
		s.plane.planes = new[] { s.model }; s.plane.bulletPrefabs = new[] { bullet }; s.plane.exp = s.plane.destructionFxPrefab = fx; s.plane.laser = cv;
		s.control = player.AddComponent<PlayerControl>(); s.control.boundary = new PlayerControl.Boundary(); s.control.playerRotateTouch = true; s.control.touchDeltaTime = 0.3f;
		// Activated only once every field is set, so the components' Awake and OnEnable find them
		// filled.
		player.SetActive(true);
		Scene.Add<CameraControl>("camctl", c => c.camAnimator = c.gameObject.AddComponent<Animator>());
		Scene.Add<TutorialControl>("tut", t => t.fsm = t.gameObject.AddComponent<PlayMakerFSM>()).fsm.Fsm.AddState("idle");
		// enemy side
		var eb = Prefab("eb", "ebullet", 0.2f); eb.AddComponent<EnemyBulletManager>().bulletFirePrefab = fx;
		var el = Prefab("el"); var elm = el.AddComponent<EnemyLaserManager>();
		elm.lineRenderer = el.AddComponent<LineRenderer>(); elm.lineRenderer.sharedMaterial = new Material();
		elm.colliderObj = Child<BoxCollider2D>(el, "beam"); elm.colliderObj.isTrigger = true; elm.colliderObj.tag = "elaser";
		// The beam runs from the prefab's origin to 12 units above it.
		elm.pos = new[] { Child<Transform>(el, "from"), Child<Transform>(el, "to", new Vector3(0, 12, 0)) };
		// Both width curves stay at 1 over the whole range.
		elm.laserWidthAnim = elm.laserWidthMultiAnim = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
		var coin = Prefab("coin"); coin.AddComponent<CoinAnim>();
		Scene.Add<PrefabProvider>("prefabs", p => p.prefabs = new[] { eb, el, coin, Prefab("ptc-laserPoint") });
		var enemy = Prefab("enemy", "enemy", 1); var em = enemy.AddComponent<EnemyManager>(); em.exp = em.destructionFxPrefab = fx; em.bodyRendererAnchor = enemy.transform;
		// Each call makes a new boss prefab that shares the fire options passed to Build.
		Func<string, GameObject> boss = n => {
			var b = Prefab(n, "enemy", 2); b.AddComponent<MeshRenderer>().material = new Material();
			var anchor = Child<BossLookat>(b, "anchor").gameObject;
			var bm = b.AddComponent<BossManager>(); bm.exp = bm.destructionFxPrefab = fx; bm.bodyRendererAnchor = b.transform; bm.speed = 3; bm.degSpeed = 30;
			bm.respawn = new[] { Child<Transform>(anchor, "gun") }; bm.fireOption = fire;
			return b;
		};
		// One stage entry, holding an end boss, one mid boss and the same enemy prefab twice.
		Scene.Add<EnemyPrefabProvider>("epp", p => p.stageEnemy = new[] { new EnemyPrefabProvider.StageEnemyObejct { endBoss = boss("end"), boss = new[] { boss("mid") }, enemy = new[] { enemy, enemy } } });
		var bpp = Scene.Add<BossPosProvider>("bpp");
		// Three named boss anchors at x = -2, 0 and 2, all at y = 3.
		foreach (var (n, x) in new[] { ("bossP009", -2f), ("bossP010", 0f), ("bossP011", 2f) }) Child<Transform>(bpp.gameObject, n, new Vector3(x, 3, 0));
		s.enemies = Scene.Add<EnemyControl>("ec");
		s.game = Scene.Add<GameControl>("gc", g => { g.fsm = g.gameObject.AddComponent<PlayMakerFSM>(); g.googleAnalytics = g.gameObject.AddComponent<GoogleAnalyticsV3>(); });
		// GAMEOVER is a global transition, so it reaches over from any state. Entering game
		// enables player control and entering over disables it.
		s.game.fsm.Fsm.AddState("game", new Call(() => s.game.SetPlayerControl(true))).AddState("boss").AddState("over", new Call(() => s.game.SetPlayerControl(false)))
			.AddTransition("game", "BOSS", "boss").AddGlobalTransition("GAMEOVER", "over");
		s.story = Scene.Add<StoryboardManager>("sb", b => b.fsm = b.gameObject.AddComponent<PlayMakerFSM>());
		// PATTERNCHANGE leads from play back to play, so each change enters play again and calls
		// CreateAllEnemy again.
		s.story.fsm.Fsm.AddState("wait").AddState("play", new Call(() => s.game.CreateAllEnemy()))
			.AddState("clear", new Call(() => s.game.SetPlayerControl(false)), new Call(() => s.game.PlayerMoveToOut()))
			.AddState("runaway", new Call(() => s.game.BossRunAway())).AddState("result")
			.AddTransition("wait", "START", "play").AddTransition("play", "PATTERNCHANGE", "play").AddTransition("play", "GAMECLEAR", "clear")
			.AddTransition("play", "RUNAWAY", "runaway").AddTransition("runaway", "NEXT", "result");
		// An empty handler, so the event has a subscriber whenever it is raised.
		s.enemies.OnBossHPChange.OnAction += (m, h) => { };
		// One step runs Start on everything added above before the scene is handed back.
		Engine.Step(0.02f);
		return s;
	}

	/// <summary>The plane flies in (1.1 s), then the storyboard starts its patterns.</summary>
	public StageScene Start()
	{
		game.AppearPlane();
		// 1.1 s covers the fly-in before the storyboard starts.
		Scene.Run(1.1f);
		story.fsm.SendEvent("START");
		return this;
	}
}
