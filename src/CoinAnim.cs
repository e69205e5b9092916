using UnityEngine;

/// <summary>
/// A coin pickup (the "coin" prefab, from the "fx" pool): it bursts out from where the reward
/// dropped, flies to the player and adds its amount to the stage's coins.
/// </summary>
public class CoinAnim : MonoBehaviour {
	public float spread = 1.5f;
	public float burstTime = 0.4f;
	public float speed = 12.0f;
	/// <summary>
	/// A coin still flying after this many seconds is counted where it is.
	/// </summary>
	public float maxTime = 2.0f;

	Transform tf;
	Transform target;
	Vector3 burstPos;
	int amount;
	float time;

	public void AddCoin(int coin, Vector3 pos) {
		tf = GetComponent<Transform>();
		amount = coin;
		time = 0.0f;
		tf.position = pos;
		float rad = Random.Range(0.0f, 360.0f) * Mathf.Deg2Rad;
		burstPos = pos + new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0.0f) * Random.Range(0.0f, spread);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		target = (player == null) ? null : player.transform;
	}

	void Update() {
		if (amount <= 0) {
			return;
		}
		time += Time.deltaTime;
		if (time < burstTime) {
			tf.position = Vector3.Lerp(tf.position, burstPos, Time.deltaTime * 10.0f);
			return;
		}
		if (target != null && time < maxTime) {
			Vector3 dir = target.position - tf.position;
			float step = speed * Time.deltaTime;
			if (dir.magnitude > step) {
				tf.position += dir.normalized * step;
				return;
			}
		}
		DataClass.Instance.gameData.GetCoin += amount;
		amount = 0;
		PoolManagerUtility.Despawn("fx", tf, false);
	}
}
