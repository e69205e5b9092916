using UnityEngine;

/// <summary>
/// On a plane model: banks it toward its sideways movement and keeps currentDir, which the laser
/// follows in power mode.
/// </summary>
public class TiltManager : MonoBehaviour {
	public PlaneDir currentDir;

	public float tiltAngle = 30.0f;
	/// <summary>
	/// Sideways speed, in units per second, from which the plane counts as turning.
	/// </summary>
	public float minSpeed = 1.0f;
	public float tiltSpeed = 8.0f;

	Transform tf;
	Vector3 oldPos;

	void OnEnable() {
		tf = GetComponent<Transform>();
		oldPos = tf.position;
		currentDir = PlaneDir.level;
	}

	void Update() {
		if (Time.deltaTime <= 0.0f) {
			return;
		}
		// Measured along the parent's right axis, so a rolled plane still leans by its own sides.
		Transform baseTf = (tf.parent != null) ? tf.parent : tf;
		float side = Vector3.Dot(tf.position - oldPos, baseTf.right) / Time.deltaTime;
		oldPos = tf.position;

		if (side > minSpeed) {
			currentDir = PlaneDir.right;
		}
		else if (side < -minSpeed) {
			currentDir = PlaneDir.left;
		}
		else {
			currentDir = PlaneDir.level;
		}

		float angle = (currentDir == PlaneDir.right) ? -tiltAngle : (currentDir == PlaneDir.left) ? tiltAngle : 0.0f;
		tf.localRotation = Quaternion.Slerp(tf.localRotation, Quaternion.Euler(0.0f, angle, 0.0f), Time.deltaTime * tiltSpeed);
	}
}
