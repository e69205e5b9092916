/*
 * Runs one boss: it places the boss off-screen according to its appear side, slides it to a target
 * point, then moves it round that point while each fire option fires on its own timer. Init must
 * run first, because Update returns early until a target has been set. Damage comes from bullet
 * hits in OnTriggerEnter2D and, while laser colliders stay inside, from timed ticks in Update.
 * Both paths update the HP bar of the big boss and call Destruction at zero HP. The order field
 * drives it all: 1 slides in, 2 orbits, 3 leaves upward, and 0 stands still. Firing and damage
 * apply only in orders 1 and 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボス管理
/// </summary>
public class BossManager : MonoBehaviour
{
    #region ステータス変数

    Transform tf;

    public string bossType;
    public int maxHp;
    public int hp;

    public Transform[] respawn;

    public GameObject exp;
    public Transform bodyRendererAnchor;

    public float speed;
    public float degSpeed;

    public GameObject destructionFxPrefab;
    public GameObject bulletFirePrefab;

    #endregion

    #region 移動用変数

    Transform target;
    float radius;
    float deg;

    int order;
    int type;

    
    /// <summary>
    /// Time built up toward the next shot, one entry per fireOption.
    /// </summary>
    float[] interval;
    float fireInterval;
    /// <summary>
    /// Seconds between shots for each fireOption, after the stage adjustment.
    /// </summary>
    float[] realInterval;

    #endregion

    #region 点滅関連

    Material bodyMat;
    float matBlinkBlend;
    public float blinkSpeed;
    public float blinkDontRepeatTime;
    public float blinkMustRepeatTime;
    /// <summary>
    /// Time.time of the last body flash.
    /// </summary>
    float lastBinkTime;

    #endregion

    #region レーザー用変数

    Transform anchor;
    /// <summary>
    /// True while a boss laser holds the boss still; cleared in Update once laserTime has passed.
    /// </summary>
    bool isLaser;
    float laserTime;
    /// <summary>
    /// Lasers fired by this boss that are still alive; they are removed when the boss is destroyed.
    /// </summary>
    List<EnemyLaserManager> laserBuller;
    /// <summary>
    /// Names of the player laser colliders now touching the boss; damage ticks while this list is
    /// not empty.
    /// </summary>
    List<string> laserIDList;

    #endregion
    /// <summary>
    /// Seconds since the last laser damage tick.
    /// </summary>
    float accumulateTime;
    /// <summary>
    /// Damage per second of the player laser that touched first.
    /// </summary>
    float laserPow;
    /// <summary>
    /// The player laser object that is hitting the boss; it is told when contact starts and ends.
    /// </summary>
    Curver cv;
    public BossFire[] fireOption;
    #region 被弾用サウンド再生

    float hitSoundTime;
    float hitNomalSoundTime;
    float hitFiveSoundTime;
    float hitGuidSoundTime;
    float hitLaserSoundTime;
    float hitMissileSoundTime;

    #endregion


    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        tf = GetComponent<Transform>();
        bodyMat = bodyRendererAnchor.GetComponent<Renderer>().material;
        anchor = this.transform.Find("anchor");
        laserBuller = new List<EnemyLaserManager>();
        laserIDList = new List<string>();
    }

    /// <summary>
    /// ブリンク
    /// </summary>
    void Blink()
    {
        // Flashes never fire within blinkDontRepeatTime of each other and always fire after
        // blinkMustRepeatTime. In between, the chance rises in a straight line. Example: limits
        // 0.2 and 1.0 with 0.6 s gone gives Random(0, 0.8) < 0.4, a 50% chance.
        float accumalateTime = Time.time - lastBinkTime;
        if (accumalateTime < blinkDontRepeatTime)
        {
            return;
        }
        if (accumalateTime > blinkMustRepeatTime || UnityEngine.Random.Range(0.0f, blinkMustRepeatTime - blinkDontRepeatTime) < accumalateTime - blinkDontRepeatTime)
        {
            lastBinkTime = Time.time;
            matBlinkBlend = 1.0f;
        }
    }

    /// <summary>
    /// ボスエネミー初期化
    /// </summary>
    /// <param name="op">ボスオペレーション情報</param>
    public void Init(BossOption op) {
        
        tf = GetComponent<Transform>();

        // A null target keeps Update doing nothing.
        target = BossPosProvider.GetBossPosition(op.bossPos);

        // Only the boss named "endBoss" counts as the big boss, which uses the big-boss HP table
        // and drives the HP bar. Every other name is a mid boss.
        if (op.bossName.Equals("endBoss"))
        {
            bossType = "BOSS";
            maxHp = DCConst.GetBigBossHP(DataClass.Instance.gameData.GameStage);
            EnemyControl.Instance.BossHpChang(maxHp, maxHp);
        }
        else {
            bossType = "MBOSS";
            maxHp = DCConst.GetMidBossHP(DataClass.Instance.gameData.GameStage);
        }
        hp = maxHp;

        radius = op.bossRadius;
        type = (int)op.bossMove;
        // Starts with the slide-in, whatever the move type.
        order = 1;

        Vector3 startPos = target.position;
        Quaternion startRot = Quaternion.identity;
        // The boss starts 10 units above or below the target, or 20 to the side, turned to face
        // in. An appear type not listed starts exactly on the target.
        switch (op.bossAppear) {
            case BossOption.AppearType.down:
                startPos.y += 10;
                startRot.eulerAngles = new Vector3(0,0,180);
                break;
            case BossOption.AppearType.up:
                startPos.y -= 10;
                break;
            case BossOption.AppearType.left:
                startRot.eulerAngles = new Vector3(0, 0, 90);
                startPos.x += 20;
                break;
            case BossOption.AppearType.right:
                startRot.eulerAngles = new Vector3(0, 0, 270);
                startPos.x -= 20;
                break;
        }
        tf.position = startPos;
        tf.rotation = startRot;
        matBlinkBlend = 0.0f;

        interval = new float[fireOption.Length];
        realInterval = new float[fireOption.Length];
        for (int i = 0; i < fireOption.Length; ++i)
        {
            // Starting 2 s into the timer makes the first shot come sooner. Example: fireInterval
            // 5 fires first after 2 s and then every 5 s. From stage 22 the interval is 4.5, so
            // the first shot comes after 1.5 s.
            interval[i] = fireOption[i].fireInterval - 2;
            if (DataClass.Instance.gameData.GameStage < 22)
            {
                realInterval[i] = fireOption[i].fireInterval;
            }
            else {
                realInterval[i] = fireOption[i].fireInterval * 0.9f;
            }
        }

        int baseDamage = DCUtility.GetBaseDamage(DataClass.Instance.gameData.GameStage);
        for (int i = 0; i < fireOption.Length; ++i)
        {
            // Every fire option's damage is overwritten with the base damage for the current
            // stage.
            fireOption[i].pow = baseDamage;
        }
        // Clears laser contacts left over from an earlier use of this object.
        laserIDList.Clear();
    }

	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
        if (target == null || tf == null) {
            return;
        }

        bodyMat.SetFloat("_Blend", matBlinkBlend);
        // The flash decays at blinkSpeed per second and is held to 0–1.
        matBlinkBlend = Mathf.Clamp01(matBlinkBlend - Time.deltaTime * blinkSpeed);



        Vector3 rotatePos = target.position;

        switch (order) {
            case 1:     // 横スライド
                rotatePos.x += radius;
                // Lerp by speed × deltaTime covers a share of the gap each frame, so the boss
                // slows as it closes in. Within 0.1 units the slide counts as done.
                tf.position = Vector3.Lerp(tf.position, rotatePos, speed * Time.deltaTime);
                if (Vector3.Distance(tf.position, rotatePos) < 0.1f)
                {
                    // Move type 0 stops at the slide-in point, where order 0 also stops firing.
                    // Any other type starts orbiting from 0 degrees, which is the same point the
                    // slide ended at.
                    order = (type == 0 ? 0 : 2);
                    deg = 0;
                }
                break;
            case 2:     // 旋回スライド
                deg += Time.deltaTime * degSpeed;
                if (deg > 360)
                {
                    deg -= 360;
                }
                float radF = deg * Mathf.Deg2Rad;
                rotatePos.x += radius * Mathf.Cos(radF);
                // Type 2 keeps y at or below the target by using the absolute sine, giving a lower
                // arc. Type 3 traces a full circle. Any other type swings only left and right.
                if (type == 2)
                {
                    rotatePos.y += (Mathf.Abs(radius * Mathf.Sin(radF))) * -1;
                }
                else if (type == 3)
                {
                    rotatePos.y += radius * Mathf.Sin(radF);
                }
                
                tf.position = Vector3.Lerp(tf.position, rotatePos, speed * Time.deltaTime);
                break;
            case 3:     // ボス退場
                tf.position += Vector3.up * speed * Time.deltaTime;
                // Moves up in world space whatever side the boss entered from, so it always
                // reaches the world-y exit check.
                if (tf.position.y > 13.68f)
                {
                    order = 0;
                    // Tells the storyboard state machine to move to its next step once the boss
                    // has left.
                    StoryboardManager.Instance.fsm.SendEvent("NEXT");
                }
                break;
            default:
                break;
        }
        if (order == 1 || order == 2)
        {
            for (int i = 0; i < fireOption.Length; ++i)
            {
                interval[i] += Time.deltaTime;
                // The excess is subtracted rather than the timer zeroed, so frame overshoot
                // carries over into the next interval.
                if (interval[i] >= realInterval[i])
                {
                    interval[i] -= realInterval[i];
                    Fire(fireOption[i]);
                }
            }

            // The freeze from a boss laser is lifted only while the boss is in order 1 or 2.
            if (isLaser && Time.time > laserTime)
            {
                SetFreezing(false);
            }
        }

        if (laserIDList.Count > 0) {            
            if (order == 1 || order == 2)
            {
                // When the hitting laser object has been switched off, contacts are dropped, since
                // no exit event may arrive for it.
                if (cv != null && !cv.gameObject.activeSelf)
                {
                    laserIDList.Clear();
                }
                else {
                    accumulateTime += Time.deltaTime;
                    // Damage is dealt in ticks just over 0.1 s long, scaled by the real time that
                    // passed. Example: laserPow 260, power mode 0 and 0.11 s gives (int)28.6 = 28
                    // HP.
                    if (accumulateTime > 0.1f)
                    {
                        // HP drops only in Normal mode at tutorial step 1, but the hit sound still
                        // plays outside it.
                        if (DataClass.Instance.gameData.gameMode == DCGameMode.Normal && SettingData.Instance.tutorialStep == 1)
                        {
                            hp -= (int)(laserPow * (DataClass.Instance.gameData.PowerMode == 0 ? 1.0f : 1.5f) * accumulateTime);
                        }
                        accumulateTime = 0f;
                        if (bossType.Equals("BOSS"))
                        {
                            OneShotEffect("boss_hit");
                        }
                        else
                        {
                            OneShotEffect("enemy_hit");
                        }
                        if (bossType.Equals("BOSS"))
                        {
                            EnemyControl.Instance.BossHpChang(maxHp, hp);
                        }

                        if (hp <= 0)
                        {
                            Destruction();
                        }
                    }
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        switch (other.tag) {
            case "bullet":
                // The bullet is used up and the hit sound plays even when the boss cannot take
                // damage in the current order.
                BulletManager blt = other.GetComponent<BulletManager>();
                if (order == 1 || order == 2)
                {
                    
                    if (DataClass.Instance.gameData.gameMode == DCGameMode.Normal && SettingData.Instance.tutorialStep == 1)
                    {
                        hp -= blt.pow;
                    }
                }
                blt.Destruction(tf.position);
                if (bossType.Equals("BOSS"))
                {
                    EnemyControl.Instance.BossHpChang(maxHp, hp);
                    OneShotEffect("boss_hit");
                }
                else {
                    OneShotEffect ("enemy_hit");
                }
                if (hp <= 0)
                {
                    Destruction();
                }
                break;
            case "laser":
                if(cv != null)
                {
                    cv.LaserHit(tf);
                }
                // Colliders are tracked by name, so two lasers with the same name share one entry
                // when removed.
                laserIDList.Add(other.name);
                if (laserIDList.Count == 1) {
                    accumulateTime = 0f;
                    BoxCollider2D col = other as BoxCollider2D;
                    // Power comes from the height of the first laser's box. Example: size.y 0.5
                    // gives (500 - 300) × 1.3 = 260 per second.
                    laserPow = (col.size.y * 1000f - 300)* 1.3f;
                    cv = other.GetComponentInParent<Curver>();
                    cv.LaserHit(tf);
                }
                break;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        switch (other.tag)
        {
            case "laser":
                laserIDList.Remove(other.name);
                // Contact ends only when the last tracked laser leaves.
                if (laserIDList.Count == 0 && cv)
                {
                    cv.LaserHitEnd(tf);
                    cv = null;
                }
                break;
		}
	}

    public void BossRunAway()
    {
        // Order 3 stops firing and damage and sends the boss upward until Update's exit check.
        order = 3;
    }

    /// <summary>
    /// エネミー破壊
    /// </summary>
    public void Destruction()
    {
        // Reports the kill and shakes the camera; DestructionNoList does neither.
        DataClass.Instance.gameData.EnemyExplode(bossType, tf.position);

        CameraControl.Instance.ShakeBigCam();
        Transform fxTmp = PoolManagerUtility.Spawn("fx", exp, null);
        fxTmp.position = this.tf.position;

        Transform tmpTf = PoolManagerUtility.Spawn("fx", destructionFxPrefab, null);
        tmpTf.position = bodyRendererAnchor.position;
        tmpTf.rotation = bodyRendererAnchor.rotation;

        // Removes lasers this boss fired that are still alive.
        for (int i = 0; i < laserBuller.Count; ++i)
        {
            laserBuller[i].RemoveLaser();
        }
        laserBuller.Clear();

        EnemyControl.Instance.RemoveBossEnemy(this.transform);
        // Tells the player laser that contact has ended, so it does not keep treating the dead
        // boss as hit.
        if (laserIDList.Count > 0) {
			cv.LaserHitEnd(tf);
			cv = null;
		}
	}

    /// <summary>
    /// Plays the same explosion effects and clears boss lasers, but returns itself to the pool
    /// directly instead of going through EnemyControl or reporting a kill.
    /// </summary>
    public void DestructionNoList()
    {
        Transform fxTmp = PoolManagerUtility.Spawn("fx", exp, null);
        fxTmp.position = this.tf.position;

        Transform tmpTf = PoolManagerUtility.Spawn("fx", destructionFxPrefab, null);
        tmpTf.position = bodyRendererAnchor.position;
        tmpTf.rotation = bodyRendererAnchor.rotation;

        for (int i = 0; i < laserBuller.Count; ++i)
        {
            laserBuller[i].RemoveLaser();
        }
        laserBuller.Clear();

        PoolManagerUtility.Despawn(string.Empty, transform, false);
    }

    /// <summary>
    /// 発射処理
    /// </summary>
    /// <param name="op">発射情報</param>
    void Fire(BossFire op)
    {
        switch (op.fireType)
        {
            case BossFireType.nomal:
                NomalFire(op);
                break;
            case BossFireType.five:
                FiveFire(op);
                break;
            case BossFireType.six:
                SixFire(op);
                break;
            case BossFireType.circle:
                CircleFire(op);
                break;
            case BossFireType.two:
                TwoFire(op);
                break;
            case BossFireType.laser:
                LaserFire(op);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 即座に発射処理
    /// </summary>
    /// <param name="op">発射情報</param>
    /// <param name="angle">発射角</param>
    void FireImmediately(BossFire op, float angle = 0f)
    {
        GameObject prefab = PrefabProvider.Instance.GetPrefabObject(op.fireName);
        EnemyBulletManager bullet = PoolManagerUtility.Spawn(string.Empty, prefab, null).GetComponent<EnemyBulletManager>();
        bullet.transform.position = respawn[op.fireRespawn].position;
        bullet.transform.rotation = respawn[op.fireRespawn].rotation;
        // Translate works in the spawn point's local space, so op.pos is an offset along the
        // muzzle's own axes; the spin by angle around z is applied after it.
        bullet.transform.Translate(op.pos.x, op.pos.y, 0f);
        bullet.transform.Rotate(Vector3.forward, angle);

        bullet.Init(op);
    }

    /// <summary>
    /// 即座にレーザー発射処理
    /// </summary>
    /// <param name="op">発射情報</param>
    /// <param name="angle">発射角</param>
    void LaserImmediately(BossFire op, float angle = 0f)
    {
        GameObject prefab = PrefabProvider.Instance.GetPrefabObject(op.fireName);
        EnemyLaserManager laser = PoolManagerUtility.Spawn(string.Empty, prefab, null).GetComponent<EnemyLaserManager>();
        laser.transform.position = respawn[op.fireRespawn].position;
        Quaternion qRot = Quaternion.identity;
        // The angle is added to the spawn point's z Euler angle, giving a flat 2D turn.
        qRot.eulerAngles = respawn[op.fireRespawn].rotation.eulerAngles + new Vector3(0f, 0f, angle);
        laser.transform.rotation = qRot;
        laserBuller.Add(laser);

        // LaserRecieve is passed as the callback, so the laser can take itself off laserBuller
        // when it ends.
        laser.Init(op, respawn[op.fireRespawn], LaserRecieve);
    }



    #region 弾発射

    /// <summary>
    /// 単発
    /// </summary>
    /// <param name="op">発射情報</param>
    void NomalFire(BossFire op)
    {
        FireImmediately(op, 0f);
        if (op.targeting)
        {
            OneShotGuidEffect("enemy_guided");
        }
        else {
            OneShotNomalEffect("enemy_nomal");
        }
        
    }

    /// <summary>
    /// 連射
    /// </summary>
    /// <param name="op">発射情報</param>
    void FiveFire(BossFire op)
    {
        // Five shots 20 degrees apart, from -40 to 40 around the muzzle direction, with one sound.
        FireImmediately(op, 0f);
        FireImmediately(op, 20f);
        FireImmediately(op, -20f);
        FireImmediately(op, 40f);
        FireImmediately(op, -40f);
        OneShotFiveEffect("enemy_five");
    }

    /// <summary>
    /// 同時発射
    /// </summary>
    /// <param name="op">発射情報</param>
    void SixFire(BossFire op)
    {
        // Six shots 60 degrees apart cover the full circle.
        FireImmediately(op, 0f);
        FireImmediately(op, 60f);
        FireImmediately(op, 120f);
        FireImmediately(op, 180f);
        FireImmediately(op, 240f);
        FireImmediately(op, 300f);
        OneShotNomalEffect("enemy_nomal");
    }

    /// <summary>
    /// 散弾
    /// </summary>
    /// <param name="op">発射情報</param>
    void TwoFire(BossFire op)
    {
        StartCoroutine(TwoRandomFire(op));
    }
    //散弾コルーチン
    IEnumerator TwoRandomFire(BossFire op)
    {
        OneShotMissileEffect("enemy_missile");
        FireImmediately(op, 0);
        // Nine shots in all, 0.05 s apart: the first goes straight and the others at a random
        // whole angle from -20 to 19 degrees.
        int max = 9;
        for (int i = 1; i < max; ++i)
        {
            yield return new WaitForSeconds(0.05f);
            FireImmediately(op, UnityEngine.Random.Range(-20, 20));
            OneShotMissileEffect("enemy_missile");
        }
    }
    /// <summary>
    /// 円状発射
    /// </summary>
    /// <param name="op">発射情報</param>
    void CircleFire(BossFire op)
    {
        StartCoroutine(Circle(op));
    }
    // 円状発射コルーチン
    IEnumerator Circle(BossFire op)
    {
        OneShotNomalEffect("enemy_nomal");
        FireImmediately(op, 0);
        // Twelve shots 30 degrees apart, one every 0.1 s, so the ring takes 1.1 s to finish.
        for (int i = 1; i < 12; ++i)
        {
            yield return new WaitForSeconds(0.1f);
            FireImmediately(op, 30 * i);
        }
    }

    /// <summary>
    /// レーザー発射
    /// </summary>
    /// <param name="op">発射情報</param>
    void LaserFire(BossFire op)
    {
        // レーザーが出ている間、不動になる
        SetFreezingDelay(3f);
        LaserImmediately(op, 0);
        OneShotLaserEffect("enemy_laser");
    }

    void SetFreezing(bool state)
    {
        isLaser = state;
        // Tells the BossLookat on the "anchor" child to stop or resume turning.
        anchor.GetComponent<BossLookat>().freezing = state;
    }

    void SetFreezingDelay(float time)
    {
        // The freeze can only be extended, never cut short. Example: 2 s remaining and a 3 s
        // request extends it to 3 s, but a 1 s request is ignored.
        if (Time.time + time < laserTime)
        {
            return;
        }
        laserTime = Time.time + time;

        SetFreezing(true);
    }
    #endregion

    void LaserRecieve(EnemyLaserManager laser)
    {
        // Removes a finished laser from the boss list; an empty list is left alone.
        if (laserBuller.Count == 0)
        {
            return;
        }
        laserBuller.Remove(laser);
    }



    #region 被弾時のサウンド処理

    /// <summary>
    /// 被弾サウンド共通処理
    /// </summary>
    /// <param name="name">サウンド名</param>
    void OneShotEffect(string name)
    {
        // Each sound kind keeps its own timestamp, so one kind repeats only after more than 0.04
        // by DCUtility.GetMSTime has passed, and different kinds do not block each other.
        float time = DCUtility.GetMSTime();
        if (time - hitSoundTime > 0.04f)
        {
            DCUtility.soundPopAtOrigin(name);
            hitSoundTime = time;
        }
    }

    /// <summary>
    /// 通常弾発射サウンド
    /// </summary>
    /// <param name="name">サウンド名</param>
    void OneShotNomalEffect(string name)
    {
        float time = DCUtility.GetMSTime();
        if (time - hitNomalSoundTime > 0.04f)
        {
            DCUtility.soundPopAtOrigin(name);
            hitNomalSoundTime = time;
        }
    }

    /// <summary>
    /// 5WAY発射サウンド
    /// </summary>
    /// <param name="name">サウンド名</param>
    void OneShotFiveEffect(string name)
    {
        float time = DCUtility.GetMSTime();
        if (time - hitFiveSoundTime > 0.04f)
        {
            DCUtility.soundPopAtOrigin(name);
            hitFiveSoundTime = time;
        }
    }

    /// <summary>
    /// 追尾ビーム発射サウンド
    /// </summary>
    /// <param name="name">サウンド名</param>
    void OneShotGuidEffect(string name)
    {
        float time = DCUtility.GetMSTime();
        if (time - hitGuidSoundTime > 0.04f)
        {
            DCUtility.soundPopAtOrigin(name);
            hitGuidSoundTime = time;
        }
    }

    /// <summary>
    /// レーザー発射サウンド
    /// </summary>
    /// <param name="name">サウンド名</param>
    void OneShotLaserEffect(string name)
    {
        float time = DCUtility.GetMSTime();
        if (time - hitLaserSoundTime > 0.04f)
        {
            DCUtility.soundPopAtOrigin(name);
            hitLaserSoundTime = time;
        }
    }

    /// <summary>
    /// ミサイル発射サウンド
    /// </summary>
    /// <param name="name">サウンド名</param>
    void OneShotMissileEffect(string name)
    {
        float time = DCUtility.GetMSTime();
        if (time - hitMissileSoundTime > 0.04f)
        {
            DCUtility.soundPopAtOrigin(name);
            hitMissileSoundTime = time;
        }
    }

    #endregion
}
