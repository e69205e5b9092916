using UnityEngine;

/// <summary>
/// On the boss's child "anchor": turns it so its up axis faces the player, which aims the fire
/// points under it. Freezing holds it still while the boss fires its laser.
/// </summary>
public class BossLookat : MonoBehaviour {
	public bool freezing;
	public float rotSpeed = 3.0f;

	Transform tf;
	Transform target;

	void Awake() {
		tf = GetComponent<Transform>();
	}

	void Update() {
		if (freezing) {
			return;
		}
		if (target == null) {
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player == null) {
				return;
			}
			target = player.transform;
		}
		// Vector3.Angle is unsigned, so a player on the right maps to 360 minus the angle.
		float angle = Vector3.Angle(Vector3.up, target.position - tf.position);
		if (target.position.x > tf.position.x) {
			angle = 360.0f - angle;
		}
		tf.rotation = Quaternion.Slerp(tf.rotation, Quaternion.Euler(0.0f, 0.0f, angle), Time.deltaTime * rotSpeed);
	}
}
