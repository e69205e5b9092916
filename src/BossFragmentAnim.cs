/*
 * Plays a boss or enemy break-up effect: when the object is enabled it rebuilds its child
 * fragments in their starting pose, and after a start delay it plays a sound and blasts them apart
 * with physics. Awake caches each fragment's starting local pose and material once, OnEnable
 * restores that pose, and Update then runs everything else from one clock (startTime). Each
 * fragment switches itself off after its own random lifetime and fades out before that.
 * Separately, random fragments flash on a timer and the flash decays each frame.
 */
using UnityEngine;

using System;

/// <summary>
/// ボスのオブジェクト破壊演出
/// </summary>
public class BossFragmentAnim : MonoBehaviour {

/// <summary>
/// Chooses the sound played at burst time; normal plays nothing.
/// </summary>
public SoundType type;

public Transform fragmentParent;
public Rigidbody2D[] fragments;
public float fragmentLifeTime;
/// <summary>
/// Random jitter added to fragmentLifeTime for each fragment, in seconds either side.
/// </summary>
public float fragmentLiftTimeRandomRange;
public float exploPow;

public float startDelay;
public AnimationCurve blinkInterval;
public float blinkIntervalRandomRange;
public AnimationCurve blinkCount;
public int blinkCountRandomRange;
public float blinkSpeed;
public float fadeStartOverLifeTime;


/// <summary>
/// Time.time of the next flash.
/// </summary>
float nextBlinkTime;
Vector3[] initPosCache;
Quaternion[] initRotCache;
/// <summary>
/// Lifetime of each fragment in seconds, counted from startTime; set to -1 once that fragment has
/// been switched off.
/// </summary>
float[] timeToDisable;
Material[] fragmentMat;
/// <summary>
/// Flash strength for each fragment, 1 when just flashed and dropping toward 0.
/// </summary>
float[] fragmentMatBlend;

Transform t;
float startTime;
/// <summary>
/// 0 while waiting for startDelay, 1 after the burst has fired.
/// </summary>
int stage;

public enum SoundType: int {
    normal,
    boss,
    enemy,
    player
}
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake () {
        stage = 0;
        t = transform;
        CacheFragmentInit();
	}
	
    /// <summary>
    /// オブジェクト有効
    /// </summary>
    void OnEnable()
    {
        // Init restores pose and lifetimes before startTime is taken, so every timer in Update
        // counts from this enable.
        Init();
        startTime = Time.time;
        // Zero makes Update flash on its first frame.
        nextBlinkTime = 0;
    }

    /// <summary>
    /// オブジェクト無効
    /// </summary>
    void OnDisable()
    {
        // Resetting the stage lets the burst play again the next time the object is enabled.
        stage = 0;
    }

    /// <summary>
    /// 次のまばたきまでの時間取得
    /// </summary>
    /// <returns>次のまばたきまでの時間</returns>
    float GetNextBlinkTime() {
        // The interval comes from the curve at the elapsed time, plus jitter, clamped to 0–10 s.
        // Example: curve gives 0.5 and the range is 0.2, so the next flash falls 0.3–0.7 s from
        // now.
        return Time.time + Mathf.Clamp(blinkInterval.Evaluate(Time.time - startTime) + UnityEngine.Random.Range(-blinkIntervalRandomRange, blinkIntervalRandomRange), 0.0f, 10.0f);
    }

    /// <summary>
    /// まばたき
    /// </summary>
    void Blink()
    {
        // The curve gives a fraction of the fragment count. Example: 0.25 with 20 fragments gives
        // 5 picks.
        int amount = Mathf.FloorToInt(blinkCount.Evaluate(Time.time - startTime) * fragmentMat.Length);
        if (amount < 0)
        {
            return;
        }
        // The integer Random.Range excludes its upper bound, so the jitter runs from -range to
        // range-1.
        amount = Mathf.Clamp(amount + UnityEngine.Random.Range(-blinkCountRandomRange, blinkCountRandomRange),0,1000);
        for (int i = 0; i < amount; ++i) {
            // Picks with replacement, so one fragment can be chosen more than once and fewer than
            // amount may flash.
            int selected = UnityEngine.Random.Range(0,fragmentMat.Length);
            fragmentMatBlend[selected] = 1.0f;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
	void Update () {
        if (stage == 0) {
            if (Time.time > startTime + startDelay)
            {
                // The sound plays once, on the same frame the force is applied.
                switch (type)
                {
                    case SoundType.boss:
                        Debug.Log("fx_exp04 <-------------------------------------");
                        DCUtility.soundPopAtOrigin("fx_exp04");
                        break;
                    case SoundType.enemy:
                        Debug.Log("fx_exp02 <-------------------------------------");
                        DCUtility.soundPopAtOrigin("fx_exp02");
                        break;
                    case SoundType.player:
                        Debug.Log("player_down <-----------------------------");
                        DCUtility.soundPopAtOrigin("player_down");
                        break;
                }
                FragmentAnim();
                stage = 1;
            }
        }
        if (stage == 1) {
            for (int i = 0; i < timeToDisable.Length; ++i) {
                // Checking for a positive value skips fragments already marked -1, so each one is
                // switched off only once.
                if (timeToDisable[i] > 0.0f && Time.time > timeToDisable[i] + startTime) {
                    fragments[i].gameObject.SetActive(false);
                    timeToDisable[i] = -1.0f;
                }
            }
        }

        if (Time.time > nextBlinkTime) {
            nextBlinkTime = GetNextBlinkTime();
            Blink();
        }

        for (int i = 0; i < fragmentMat.Length; ++i) {
            // The current blend is sent before it decays, so a fresh flash shows at full strength
            // for one frame.
            fragmentMat[i].SetFloat("_Blend", fragmentMatBlend[i]);
            fragmentMatBlend[i] = Mathf.Clamp01(fragmentMatBlend[i] - Time.deltaTime * blinkSpeed);

            // Alpha is 1 until lifetime × fadeStartOverLifeTime and reaches 0 at the lifetime.
            // Example: lifetime 4, factor 0.5 gives 1 at 2 s, 0.5 at 3 s and 0 at 4 s. InverseLerp
            // clamps the result to 0–1.
            float alpha = Mathf.InverseLerp(timeToDisable[i], timeToDisable[i] * fadeStartOverLifeTime, Time.time - startTime);
            fragmentMat[i].SetFloat("_Alpha", alpha);
        }
	}


    /// <summary>
    /// 欠片情報キャッシュ
    /// </summary>
    void CacheFragmentInit() {
        // With a parent set, the array is rebuilt from every child's Rigidbody2D; without one, the
        // inspector array is used as it stands.
        if (fragmentParent != null)
        {
            fragments = new Rigidbody2D[fragmentParent.childCount];
            for (int i = 0; i < fragmentParent.childCount; i++)
            {
                fragments[i] = fragmentParent.GetChild(i).GetComponent<Rigidbody2D>();
            }
        }
        initPosCache = new Vector3[fragments.Length];
        initRotCache = new Quaternion[fragments.Length];
        timeToDisable = new float[fragments.Length];
        fragmentMat = new Material[fragments.Length];
        fragmentMatBlend = new float[fragments.Length];
        for (int i = 0; i < fragments.Length; ++i) {
            initPosCache[i] = fragments[i].transform.localPosition;
            initRotCache[i] = fragments[i].transform.localRotation;
            // Renderer.material gives this renderer its own material instance, so each fragment's
            // flash and alpha stay separate.
            fragmentMat[i] = fragments[i].GetComponent<Renderer>().material;
            fragmentMatBlend[i] = 1.0f;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Init()
    {
        for (int i = 0; i < fragments.Length; ++i)
        {
            // Each fragment is made kinematic and has its velocity zeroed, so leftover motion from
            // the last play does not carry into the reset pose.
            fragments[i].isKinematic = true;
            fragments[i].velocity = Vector2.zero;
            fragments[i].angularVelocity = 0.0f;
            fragments[i].transform.localPosition = initPosCache[i];
            fragments[i].transform.localRotation = initRotCache[i];
            fragments[i].gameObject.SetActive(true);
            // The lifetime is clamped to 1–100 s, however wide the jitter.
            timeToDisable[i] = Mathf.Clamp(fragmentLifeTime + UnityEngine.Random.Range(-fragmentLiftTimeRandomRange, fragmentLiftTimeRandomRange), 1.0f, 100.0f);
            fragmentMatBlend[i] = 1.0f;
        }
    }

    /// <summary>
    /// ばらばらアニメーション
    /// </summary>
    void FragmentAnim()
    {
        for (int i = 0; i < fragments.Length; ++i)
        {
            fragments[i].isKinematic = false;
            // Pushes each fragment away from this object's centre with force exploPow. Because the
            // force is applied at the centre rather than at the fragment, it also adds spin.
            fragments[i].AddForceAtPosition((fragments[i].position - (Vector2)t.position).normalized * exploPow, t.position);
            // The integer range gives torque from -5 to 4.
            fragments[i].AddTorque(UnityEngine.Random.Range(-5, 5));
        }
    }
}
