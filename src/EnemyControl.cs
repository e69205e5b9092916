/*
 * Spawns and tracks the stage's regular enemies and bosses, and turns their destruction into
 * storyboard and game-flow events. SetPattern looks up pattern data by number, fills each entry
 * with the stage's enemy prefab and starts one spawn coroutine per entry, then either stages the
 * end boss behind a timed sound sequence or schedules regular bosses after three seconds.
 * enemyObjs and bossObjs hold the live pooled transforms; productionList counts running spawn
 * coroutines, and Update restarts the waves whenever both it and enemyObjs are empty while a boss
 * lives. Removing the last boss, or destroying everything, leads to PATTERNCHANGE, NEXT or
 * GAMECLEAR.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyControl : MonoBehaviour {
	public static EnemyControl Instance;
    public List<Transform> bossObjs;
	public List<Transform> enemyObjs;

    bool noEnemys = false;
	
	public DCAction<int, int> OnBossHPChange;

    void OnDisable() {
    }

    void OnDestroy() {
    }

	void Awake () {
        // A second copy, or one created before StartFlag.isStart is set, destroys itself, so
        // Instance stays the first one created after start.
        if( Instance != null || StartFlag.isStart == false ) {
            Destroy( gameObject );
        }
        else {
            Instance = this;
            Debug.Log( "Instance_EnemyControl" );
        }
    }

	void Start () {
        // The lists are created here; AddEnemy and AddBoss also create them if they are still
        // null.
        bossObjs = new List<Transform>();
        enemyObjs = new List<Transform>();
        productionList = new List<int>();
		noEnemys = false;
	}

    void Update() {
        // Refills only while the stage is not cleared, a prefab was found, a pattern is set, no
        // spawn coroutine runs, no regular enemies remain and a boss is alive, so waves keep
        // coming for the whole boss fight.
        if( DataClass.Instance.gameData.StageClear == 0 && noEnemys == false &&
            patternID > 0 && productionList.Count == 0 &&
            enemyObjs.Count == 0 && bossObjs.Count > 0 ) {

            AddEnemyPattern();
        }
    }

    /// <summary>
    /// Each regular boss appears three seconds after its coroutine starts.
    /// </summary>
    IEnumerator CreateBoss(BossOption op) {
        yield return new WaitForSeconds(3.0f);
        AddBoss( op );
    }

    IEnumerator CreateEnemys(PatternOption op) {
        // Entries always form the sequence 1..n, so adding Count + 1 here and removing the value
        // Count at the end keep Count equal to the number of running spawn coroutines.
        productionList.Add( productionList.Count + 1 );
        yield return new WaitForSeconds(op.enemyWait);
        for(int i=0; i<op.enemyCount; i++) {
            AddEnemy( op );
            // A non-positive interval falls back to 0.3 seconds between spawns.
            yield return new WaitForSeconds((op.enemyInterval <= 0.0f) ? 0.300f : op.enemyInterval);
        }
        productionList.Remove( productionList.Count );
    }

    List<int> productionList;
    PatternData pd;
    int patternID;
    bool inProduction;

    void AddEnemyPattern() {
        // pd is set only by SetPattern and is null when its lookup failed.
        if( pd == null ) {
            Debug.Log( "No pattern" );
            return;
        }
        for(int i=0; i<pd.pattern.Length; i++) {
            StartCoroutine( CreateEnemys(pd.pattern[i]) );
        }
    }

    public void SetPattern( int patternNumber ) {
        // Numbers below 1 become 1, so patternID is positive after any call and Update's refill
        // can run.
        if( patternNumber < 1 ) {
            patternNumber = 1;
        }
        patternID = patternNumber;
		// The key is zero-padded to three digits: pattern 7 gives "pd007".
		string key = string.Format( "pd{0:000}", patternNumber );
		pd = PatternData.dict.ContainsKey(key) ? PatternData.dict[key] : null;
        if( pd == null ) {
            Debug.Log( "No pattern data: " + patternNumber );
            return;
        }

        int gameStage = DataClass.Instance.gameData.GameStage;
        int gameOrder = DataClass.Instance.gameData.GamePatternOrder;
        // for normal pattern
        for( int i=0; i<pd.pattern.Length; i++ ) {
            // Writes the stage's enemy prefab into the shared PatternData entry; a null prefab
            // sets noEnemys, skips the remaining entries and blocks Update's refills.
            pd.pattern[i].enemyObject = EnemyPrefabProvider.Instance.GetStageEnemy(gameStage);
            if( pd.pattern[i].enemyObject == null ) {
                noEnemys = true;
                break;
            }
            StartCoroutine( CreateEnemys(pd.pattern[i]) );
        }

        // for boss pattern
        if( CheckEndBoss(gameStage, gameOrder) ) {
            // Built from the first boss entry, so pd.boss needs at least one element; prefab,
            // name, position key, appear and move types and radius are then set for the end boss.
            BossOption op = new BossOption( pd.boss[0] );
            op.bossObject = EnemyPrefabProvider.Instance.GetStageEndBoss(gameStage);
            op.bossName = "endBoss";
            op.bossPos = "bossP010";
            op.bossAppear = BossOption.AppearType.down;
            op.bossMove = BossOption.MoveType.semicircle;
            op.bossRadius = 3.0f;
            StartCoroutine( AppearBossAndSoundEffect(op) );
            // The BOSS event goes out at once, while the boss itself appears seven seconds later
            // at the end of the sound sequence.
            GameControl.Instance.fsm.SendEvent("BOSS");
        }
        else {
            for( int i=0; i<pd.boss.Length; i++ ) {
                pd.boss[i].bossObject = EnemyPrefabProvider.Instance.GetStageBoss(gameStage);
                StartCoroutine( CreateBoss(pd.boss[i]) );
            }
        }
    }

    /// <summary>
    /// Plays the first sound three times, 1.7, 1.7 and 1.6 seconds apart, then the second and third
    /// sounds 2 seconds apart, and adds the boss 7 seconds after the start.
    /// </summary>
    IEnumerator AppearBossAndSoundEffect(BossOption op) {
        DCUtility.soundPopAtOrigin("boss_appear1", false);
        yield return new WaitForSeconds(1.7f);
        DCUtility.soundPopAtOrigin("boss_appear1", false);
        yield return new WaitForSeconds(1.7f);
        DCUtility.soundPopAtOrigin("boss_appear1", false);
        yield return new WaitForSeconds(1.6f);
        DCUtility.soundPopAtOrigin("boss_appear2", false);
        yield return new WaitForSeconds(2.0f);
        DCUtility.soundPopAtOrigin("boss_appear3", false);
        AddBoss( op );
    }

    /// <summary>
    /// True once order reaches the stage's patternOrder length: with 5 entries, orders 0 to 4 give
    /// false and 5 or more give true.
    /// </summary>
    bool CheckEndBoss( int stage, int order ) {
        Debug.Log( "CheckEndBoss : " + order + " < " + AppData.Instance.stageData[stage].patternOrder.Length );
        if( order < AppData.Instance.stageData[stage].patternOrder.Length ) {
            return false;
        }
        return true;
    }

    public bool CheckBoss() {
        if( bossObjs != null && bossObjs.Count > 0 ) {
            return true;
        }
        return false;
    }

    public bool CheckEnemy() {
        if( enemyObjs != null && enemyObjs.Count > 0 ) {
            return true;
        }
        return false;
    }

    public void AddEnemy( PatternOption op ) {
        if( op.enemyObject == null ) {
            return;
        }
        if( enemyObjs == null ) {
            enemyObjs = new List<Transform>();
        }

        // A zero in either rectPos dimension spawns a single enemy at offset (0, 0); otherwise a
        // grid of x by y enemies is spawned.
        if( op.rectPos.x == 0.0f || op.rectPos.y == 0.0f ) {
            Transform tf = PoolManagerUtility.Spawn( string.Empty, op.enemyObject, null );
            tf.position = new Vector3( 100.0f, 100.0f, 0.0f );
            EnemyManager e = tf.GetComponent<EnemyManager>();
            e.Init( op, 0.0f, 0.0f );
            enemyObjs.Add( tf );
        }
        else {
            // These offsets center the grid on zero: for rectPos 3 by 2, rx is 1 and ry 0.5, so
            // offsets run -1, 0, 1 across and -0.5, 0.5 down.
            float rx = op.rectPos.x / 2.0f - 0.5f;
            float ry = op.rectPos.y / 2.0f - 0.5f;
            for( int i=0; i<op.rectPos.x; i++ ) {
                for( int j=0; j<op.rectPos.y; j++ ) {
                    Transform tf = PoolManagerUtility.Spawn( string.Empty, op.enemyObject, null );
                    tf.position = new Vector3( 100.0f, 100.0f, 0.0f );
                    EnemyManager e = tf.GetComponent<EnemyManager>();
                    e.Init( op, i - rx, j - ry );
                    enemyObjs.Add( tf );
                }
            }
        }

        
    }

    public void AddBoss( BossOption op ) {
        if( bossObjs == null ) {
            bossObjs = new List<Transform>();
        }

        Transform tf = PoolManagerUtility.Spawn( string.Empty, op.bossObject, null );
        BossManager b = tf.GetComponent<BossManager>();
        b.Init( op );
        bossObjs.Add( tf );

        // 튜토리얼 보스
        if( TutorialControl.Instance.fsm.ActiveStateName.Equals("appearEnemy") ||
            TutorialControl.Instance.fsm.ActiveStateName.Equals("appearEnemy2") ) {
            // Spawning a boss during the tutorial states "appearEnemy" or "appearEnemy2" advances
            // the tutorial.
            TutorialControl.Instance.fsm.SendEvent("NEXT");
        }
    }

    public void TutorialDestruction() {
        if( bossObjs == null || bossObjs.Count == 0 ) {
            return;
        }
        
        // Only the first boss in the list is destroyed.
        BossManager b = bossObjs[0].GetComponent<BossManager>();
        b.Destruction();
    }

    public void RemoveEnemy( Transform obj ) {
        enemyObjs.Remove( obj );
        PoolManagerUtility.Despawn( string.Empty, obj, false );
    }

    public void RemoveBossEnemy( Transform obj ) {
        bossObjs.Remove( obj );
        PoolManagerUtility.Despawn( string.Empty, obj, false );

        // After the last boss of a pattern is removed, the "play" storyboard state gets
        // PATTERNCHANGE; any other state clears everything and advances through
        // AllEnemyDestruction.
        if( patternID > 0 && bossObjs.Count <= 0 ) {
            if( StoryboardManager.Instance.fsm.ActiveStateName.Equals("play") ) {
                StoryboardManager.Instance.fsm.SendEvent("PATTERNCHANGE");
                Debug.Log( "PATTERNCHANGE----------------------" );
            }
            else {
                AllEnemyDestruction();
                Debug.Log( "AllEnemyDestruction------------------" );
            }
        }
    }

    public void AllEnemyDestruction() {
        // If either list was never created, nothing is cleaned up and the storyboard advances at
        // once.
        if( enemyObjs == null || bossObjs == null ) {
            Debug.Log( "오브젝트가 없을 경우. ---------------------------" );
            StoryboardManager.Instance.fsm.SendEvent("NEXT");
            return;
        }
        // Stopping the coroutines also skips their final productionList removal, so the list is
        // cleared by hand.
        StopAllCoroutines();
        Debug.Log( "StopAllCoroutines" );
        
        productionList.Clear();

        // boss
        if( bossObjs.Count > 0 ) {
            for( int i=0; i<bossObjs.Count; i++ ) {
                BossManager b = bossObjs[i].GetComponent<BossManager>();
                b.DestructionNoList();
            }
            // bossObjs is cleared once after the loop rather than per boss.
            bossObjs.Clear();
        }
        
        if( enemyObjs.Count > 0 ) {
            // Regular enemies are destroyed after a half-second delay, and only then does Next
            // run; with none left, Next runs at once.
            StartCoroutine( "SequenceDestroyAndNext" );
        }
        else {
            Next();
        }
    }

    /// <summary>
    /// In "play" this requests a pattern change; otherwise it sends NEXT while patterns remain for
    /// the stage, or sets StageClear to 2 and sends GAMECLEAR after the last one.
    /// </summary>
    void Next() {
        if( StoryboardManager.Instance.fsm.ActiveStateName.Equals("play") ) {
            StoryboardManager.Instance.fsm.SendEvent("PATTERNCHANGE");
        }
        else {
            if( DataClass.Instance.gameData.GamePatternOrder < AppData.Instance.stageData[DataClass.Instance.gameData.GameStage].patternOrder.Length ) {
                StoryboardManager.Instance.fsm.SendEvent("NEXT");
            }
            else {
                DataClass.Instance.gameData.StageClear = 2;
                StoryboardManager.Instance.fsm.SendEvent("GAMECLEAR");
            }
        }
    }

    /// <summary>
    /// Ends spawning, destroys regular enemies after 0.5 seconds and tells the first boss to run
    /// away; StageClear 1 also stops Update's refill, which needs 0.
    /// </summary>
    public void BossRunAway() {
        Debug.Log( "보스 도망으로 인한 적기 파괴" );
        StopAllCoroutines();
        Debug.Log( "StopAllCoroutines" );

        productionList.Clear();

        StartCoroutine( SequenceDestroy() );

		DataClass.Instance.gameData.StageClear = 1;

        // boss
        BossManager b = bossObjs[0].GetComponent<BossManager>();
        b.BossRunAway();
    }
	
	
	IEnumerator SequenceDestroyAndNext() {
		yield return StartCoroutine( SequenceDestroy() );
		Next();
	}

	IEnumerator SequenceDestroy() {
		Debug.Log( "일정시간후 적기 제거!" );
        yield return new WaitForSeconds(0.5f);
		AllDestroy();
	}

	public void AllDestroy() {
		if( enemyObjs == null || enemyObjs.Count == 0 ) {
            return;
        }

        // The first enemy is handled before the loop; the in-loop bounds check stops early if the
        // list shrinks while enemies are destroyed.
        EnemyManager e = enemyObjs[0].GetComponent<EnemyManager>();
        e.DestructionNoList();
        for( int i=1; i<enemyObjs.Count; i++ ) {
			if( i >= enemyObjs.Count ) {
				break;
			}
            e = enemyObjs[i].GetComponent<EnemyManager>();
            e.DestructionNoList();
        }
        enemyObjs.Clear();
    }

    /// <summary>
    /// Returns null when no regular enemies remain, even with a boss alive; otherwise it starts
    /// from the closer of the nearest boss and the first enemy, then scans the rest, so a boss at 2
    /// and enemies at 5 and 1 yield the enemy at 1.
    /// </summary>
    public Transform FindNearEnemy( Vector3 pos ) {
        if( enemyObjs == null || enemyObjs.Count == 0 ) {
            return null;
        }
        Transform tf = FindNearBoss( pos );
        if( tf == null ) {
            tf = enemyObjs[0];
        }
        else if( Vector3.Distance(pos, enemyObjs[0].position)<Vector3.Distance(pos, tf.position) ) {
            tf = enemyObjs[0];
        }
        float dis = Vector3.Distance(pos, tf.position);
        float disTmp = 0.0f;
        for( int i=1; i<enemyObjs.Count; i++ ) {
            disTmp = Vector3.Distance( pos, enemyObjs[i].position );
            if( dis > disTmp ) {
                dis = disTmp;
                tf = enemyObjs[i];
            }
        }
        return tf;
    }

    public Transform FindNearBoss( Vector3 pos ) {
        if( bossObjs == null || bossObjs.Count == 0 ) {
            return null;
        }
        if( bossObjs.Count == 1 ) {
            // A lone boss is returned without measuring distance.
            return bossObjs[0];
        }
        Transform tf = bossObjs[0];
        float dis = Vector3.Distance( pos, tf.position );
        float disTmp = 0.0f;
        for( int i=1; i<bossObjs.Count; i++ ) {
            disTmp = Vector3.Distance( pos, bossObjs[i].position );
            if( dis > disTmp ) {
                dis = disTmp;
                tf = bossObjs[i];
            }
        }
        return tf;
    }

    public void BossDestruction() {
        if( bossObjs == null || bossObjs.Count == 0 ) {
            return;
        }

        // Destruction removes the boss from bossObjs, so the list is walked from its end.
        for( int i=bossObjs.Count-1; i>=0; i-- ) {
            BossManager b = bossObjs[i].GetComponent<BossManager>();
            b.Destruction();
        }
    }

	public void BossHpChang( int maxHP, int hp ){
		// Forwards boss HP changes to whatever OnBossHPChange holds.
		OnBossHPChange.doAction( maxHP, hp );
	}
}
