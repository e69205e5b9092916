using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's plane, on the object tagged "Player" (the weapon preview carries one too). It shows
/// the chosen ship, fires its primary weapon at the ship's level and the laser by the secondary
/// level or in power mode, and takes the hits of enemy bullets and lasers.
/// </summary>
public class PlaneManager : MonoBehaviour
{
	Transform tf;

	/// <summary>
	/// Ship models by Lastship - 1; each carries a TiltManager.
	/// </summary>
	public GameObject[] planes;
	/// <summary>
	/// Primary bullet prefab by ship, spawned from the default pool; a shorter array uses its last one.
	/// </summary>
	public GameObject[] bulletPrefabs;
	public float fireInterval = 0.1f;
	/// <summary>
	/// Active only while its width is above 0.
	/// </summary>
	public Curver laser;

	public int maxHp = 200;
	public int hp;

	/// <summary>
	/// Where the plane ends its entry; it flies in from 6 units below in appearTime seconds.
	/// </summary>
	public Vector3 startPos = new Vector3(0.0f, -3.0f, 0.0f);
	public float appearTime = 1.0f;

	/// <summary>
	/// exp, destructionFxPrefab and dodgeFxPrefab spawn from the "fx" pool.
	/// </summary>
	public GameObject exp;
	public GameObject destructionFxPrefab;
	public GameObject dodgeFxPrefab;
	/// <summary>
	/// Flashed on for a hit the shield takes, and a hit that hurts (a HitDamage).
	/// </summary>
	public GameObject shieldObj;
	public GameObject hitDamage;
	public float resurrectionDelay = 2.0f;

	[HideInInspector]
	public GameObject mainPlanes;
	public DCAction<int, int> OnPlayerHPChange;

	/// <summary>
	/// True from the end of the entry until destruction: only then it fires and can be hit.
	/// </summary>
	[HideInInspector]
	public bool isFire;

	int planeIndex;
	int primaryLv;
	int secondaryLv;
	float fireTime;
	bool laserReady;
	float laserWidth;
	int powerMode;
	List<EnemyLaserManager> laserTouch = new List<EnemyLaserManager>();
	float laserHitTime;

	void Awake()
	{
		tf = GetComponent<Transform>();
		// The first ship until InitPlanes picks one, for the laser parts that read it on enable.
		if (mainPlanes == null) {
			mainPlanes = planes[0];
		}
	}

	/// <summary>
	/// Shows the last chosen ship with its weapon levels and full HP; it fires after StartAnim.
	/// </summary>
	public void InitPlanes()
	{
		UserData userData = DataClass.Instance.userData;
		planeIndex = Mathf.Clamp(userData.Lastship - 1, 0, planes.Length - 1);
		for (int i = 0; i < planes.Length; i++) {
			planes[i].SetActive(i == planeIndex);
		}
		mainPlanes = planes[planeIndex];

		isFire = false;
		laserTouch.Clear();
		hp = maxHp;
		OnPlayerHPChange.doAction(maxHp, hp);

		if (laser != null && !laserReady) {
			laser.Init(tf);
			laserReady = true;
		}
		SetWeaponLv(userData.buyPlaneData[userData.Lastship].Primaryweaponlv, userData.buyPlaneData[userData.Lastship].Secondlyweaponlv);
	}

	public void SetWeaponLv(int primary, int secondary)
	{
		primaryLv = primary;
		secondaryLv = secondary;
		UpdateLaser(true);
	}

	/// <summary>
	/// Flies the plane in to startPos, then starts firing.
	/// </summary>
	public void StartAnim()
	{
		StopAllCoroutines();
		StartCoroutine(Appear());
	}

	IEnumerator Appear()
	{
		isFire = false;
		Vector3 from = startPos + Vector3.down * 6.0f;
		for (float t = 0.0f; t < appearTime; t += Time.deltaTime) {
			tf.position = Vector3.Lerp(from, startPos, t / appearTime);
			yield return null;
		}
		tf.position = startPos;
		fireTime = 0.0f;
		isFire = true;
	}

	void Update()
	{
		UpdateLaser(false);
		if (!isFire) {
			return;
		}

		fireTime += Time.deltaTime;
		while (fireTime >= fireInterval) {
			fireTime -= fireInterval;
			Fire();
		}

		// A laser that stays on the plane hits again every second; one that ended sends no exit.
		laserTouch.RemoveAll(l => !l.gameObject.activeInHierarchy || !l.colliderObj.enabled);
		if (laserTouch.Count > 0) {
			laserHitTime += Time.deltaTime;
			if (laserHitTime >= 1.0f) {
				laserHitTime -= 1.0f;
				Hit((int)laserTouch[0].pow);
			}
		}
	}

	/// <summary>
	/// Level n fires n/2 + 1 bullets in a fan 6 degrees apart, each of power 10 + 2n: level 0 one of
	/// 10, level 8 five of 26.
	/// </summary>
	void Fire()
	{
		GameObject prefab = bulletPrefabs[Mathf.Min(planeIndex, bulletPrefabs.Length - 1)];
		int count = primaryLv / 2 + 1;
		for (int i = 0; i < count; i++) {
			float k = i - (count - 1) / 2.0f;
			BulletOption op = new BulletOption();
			op.pos = new Vector2(k * 0.2f, 0.5f);
			op.angle = -k * 6.0f;
			op.pow = 10 + primaryLv * 2;
			Transform blt = PoolManagerUtility.Spawn(string.Empty, prefab, tf.position, tf.rotation, null);
			blt.GetComponent<BulletManager>().Init(op);
		}
	}

	/// <summary>
	/// Laser width: in power mode 0.5 plus 0.05 a secondary level, otherwise 0.3 plus 0.05 a level
	/// from level 1, and none at level 0 or while not firing. Bosses take (width x 1000 - 300) x 1.3
	/// a second from it.
	/// </summary>
	void UpdateLaser(bool force)
	{
		if (laser == null || !laserReady) {
			return;
		}
		int mode = DataClass.Instance.gameData.PowerMode;
		float width = 0.0f;
		if (isFire) {
			width = (mode == 1) ? 0.5f + secondaryLv * 0.05f : (secondaryLv > 0 ? 0.3f + secondaryLv * 0.05f : 0.0f);
		}
		if (!force && width == laserWidth && mode == powerMode) {
			return;
		}
		laserWidth = width;
		powerMode = mode;
		if (width > 0.0f) {
			laser.gameObject.SetActive(true);
			laser.SetLaserWidth(width);
			laser.SetPowerOn(mode == 1);
		}
		else {
			laser.SetLaserWidth(0.0f);
			laser.gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!isFire) {
			return;
		}
		switch (other.tag) {
			case "ebullet":
				EnemyBulletManager blt = other.GetComponent<EnemyBulletManager>();
				// A dodged bullet flies on; one the shield or the plane takes is used up.
				if (Hit(blt.pow)) {
					blt.Destruction(tf.position);
				}
				break;
			case "elaser":
				EnemyLaserManager elaser = other.GetComponentInParent<EnemyLaserManager>();
				laserTouch.Add(elaser);
				laserHitTime = 0.0f;
				Hit((int)elaser.pow);
				break;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "elaser") {
			laserTouch.Remove(other.GetComponentInParent<EnemyLaserManager>());
		}
	}

	/// <summary>
	/// Only in normal play past the tutorial. The plane's dodge chance may avoid the hit; otherwise a
	/// held shield takes it; otherwise HP falls by pow. Returns false when dodged.
	/// </summary>
	bool Hit(int pow)
	{
		GameData gameData = DataClass.Instance.gameData;
		if ((int)gameData.gameMode != 0 || SettingData.Instance.tutorialStep != 1) {
			return true;
		}

		if (Random.Range(0.0f, 1.0f) < DataClass.Instance.GetDodgeProbablity(planeIndex)) {
			if (dodgeFxPrefab != null) {
				PoolManagerUtility.Spawn("fx", dodgeFxPrefab, tf.position, Quaternion.identity, null);
			}
			DCUtility.soundPopAtOrigin("player_dodged", false);
			return false;
		}

		if (gameData.Shield > 0) {
			// A shield is used from the run and from the saved count, like a resurrection.
			gameData.Shield--;
			DataClass.Instance.userData.Shield--;
			SaveDataManager.Instance.SaveUserData();
			if (shieldObj != null) {
				shieldObj.SetActive(false);
				shieldObj.SetActive(true);
			}
			DCUtility.soundPopAtOrigin("player_shield", false);
			return true;
		}

		hp = Mathf.Max(hp - pow, 0);
		gameData.PlaneHit = true;
		if (hitDamage != null) {
			hitDamage.SetActive(false);
			hitDamage.SetActive(true);
		}
		CameraControl.Instance.ShakeCam();
		DCUtility.soundPopAtOrigin("player_hit", false);
		OnPlayerHPChange.doAction(maxHp, hp);
		if (hp <= 0) {
			Destruction();
		}
		return true;
	}

	/// <summary>
	/// The plane explodes and stops. After resurrectionDelay seconds a held resurrection brings it
	/// back through PlayerControl.StatPlayer; with none left the game FSM gets GAMEOVER.
	/// </summary>
	public void Destruction()
	{
		if (!isFire) {
			return;
		}
		isFire = false;
		laserTouch.Clear();
		UpdateLaser(false);

		Transform fxTmp = PoolManagerUtility.Spawn("fx", exp, null);
		fxTmp.position = tf.position;
		Transform tmpTf = PoolManagerUtility.Spawn("fx", destructionFxPrefab, null);
		tmpTf.position = mainPlanes.transform.position;
		tmpTf.rotation = mainPlanes.transform.rotation;
		mainPlanes.SetActive(false);
		CameraControl.Instance.ShakeBigCam();

		StopAllCoroutines();
		StartCoroutine(AfterDestruction());
	}

	IEnumerator AfterDestruction()
	{
		yield return new WaitForSeconds(resurrectionDelay);
		if (DataClass.Instance.CheckResurrection()) {
			PlayerControl.Instance.StatPlayer();
		}
		else {
			GameControl.Instance.fsm.SendEvent("GAMEOVER");
		}
	}
}
