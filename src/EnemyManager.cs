using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A normal enemy of a wave. It enters above the screen at its place in the wave's grid, flies down
/// and leaves below it; the player's bullets and laser bring it down.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	Transform tf;

	/// <summary>
	/// Passed to GameData.EnemyExplode, as BossManager passes "BOSS" or "MBOSS".
	/// </summary>
	public string enemyType = "ENEMY";
	public int maxHp;
	public int hp;

	public float speed = 3.0f;
	/// <summary>
	/// Distance between neighbours of the wave's grid.
	/// </summary>
	public float gridSpace = 1.2f;

	/// <summary>
	/// exp and destructionFxPrefab spawn from the "fx" pool.
	/// </summary>
	public GameObject exp;
	public Transform bodyRendererAnchor;
	public GameObject destructionFxPrefab;

	/// <summary>
	/// False until Init and again once the enemy is gone, so a second hit in the same frame does not
	/// count it twice.
	/// </summary>
	bool isLive;

	List<string> laserIDList;
	float accumulateTime;
	float laserPow;
	Curver cv;
	float hitSoundTime;

	void Awake()
	{
		tf = GetComponent<Transform>();
		laserIDList = new List<string>();
	}

	/// <summary>
	/// gx and gy are the enemy's cell in the grid, centred on zero. The grid is centred on the
	/// player's x when the wave starts and its lowest row enters 1 unit above the screen.
	/// </summary>
	public void Init(PatternOption op, float gx, float gy)
	{
		tf = GetComponent<Transform>();

		maxHp = DCConst.GetBaseEnemyHP(DataClass.Instance.gameData.GameStage);
		hp = maxHp;

		Transform cam = Camera.main.transform;
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		float cx = (player == null) ? 0.0f : player.transform.position.x;
		float top = cam.position.y + Camera.main.orthographicSize;
		tf.position = new Vector3(cx + gx * gridSpace, top + 1.0f + (gy + op.rectPos.y / 2.0f) * gridSpace, 0.0f);
		tf.rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);

		laserIDList.Clear();
		isLive = true;
	}

	void Update()
	{
		if (!isLive) {
			return;
		}

		tf.position += Vector3.down * speed * Time.deltaTime;
		// Gone below the screen: it leaves the list without counting as destroyed.
		if (tf.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize - 1.0f) {
			isLive = false;
			EnemyControl.Instance.RemoveEnemy(tf);
			return;
		}

		// A laser switched off sends no exit, so its hits end with it.
		if (laserIDList.Count > 0 && cv != null && !cv.gameObject.activeSelf) {
			laserIDList.Clear();
		}
		if (laserIDList.Count > 0) {
			accumulateTime += Time.deltaTime;
			// Laser damage comes in ticks of at least 0.1 s, 1.5 times stronger in power mode.
			if (accumulateTime > 0.1f) {
				hp -= (int)(laserPow * (DataClass.Instance.gameData.PowerMode == 0 ? 1.0f : 1.5f) * accumulateTime);
				accumulateTime = 0.0f;
				OneShotEffect("enemy_hit");
				if (hp <= 0) {
					Destruction();
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!isLive) {
			return;
		}
		switch (other.tag) {
			case "bullet":
				BulletManager blt = other.GetComponent<BulletManager>();
				hp -= blt.pow;
				blt.Destruction(tf.position);
				OneShotEffect("enemy_hit");
				if (hp <= 0) {
					Destruction();
				}
				break;
			case "laser":
				laserIDList.Add(other.name);
				// The first laser sets the power from the collider height, as for bosses: a height
				// of 0.5 gives (500 - 300) x 1.3 = 260 per second.
				if (laserIDList.Count == 1) {
					accumulateTime = 0.0f;
					BoxCollider2D col = other as BoxCollider2D;
					laserPow = (col.size.y * 1000f - 300f) * 1.3f;
					cv = other.GetComponentInParent<Curver>();
				}
				break;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "laser") {
			laserIDList.Remove(other.name);
		}
	}

	/// <summary>
	/// Counts the kill through GameData and leaves the enemy list.
	/// </summary>
	public void Destruction()
	{
		if (!isLive) {
			return;
		}
		isLive = false;
		DataClass.Instance.gameData.EnemyExplode(enemyType, tf.position);
		Explode();
		EnemyControl.Instance.RemoveEnemy(tf);
	}

	/// <summary>
	/// Same effects, but no kill and no list change; it returns itself to the pool.
	/// </summary>
	public void DestructionNoList()
	{
		isLive = false;
		Explode();
		PoolManagerUtility.Despawn(string.Empty, tf, false);
	}

	void Explode()
	{
		Transform fxTmp = PoolManagerUtility.Spawn("fx", exp, null);
		fxTmp.position = tf.position;

		Transform tmpTf = PoolManagerUtility.Spawn("fx", destructionFxPrefab, null);
		tmpTf.position = bodyRendererAnchor.position;
		tmpTf.rotation = bodyRendererAnchor.rotation;
	}

	void OneShotEffect(string name)
	{
		// Hit sounds closer than 0.04 s apart are dropped.
		float time = DCUtility.GetMSTime();
		if (time - hitSoundTime > 0.04f) {
			DCUtility.soundPopAtOrigin(name);
			hitSoundTime = time;
		}
	}
}
