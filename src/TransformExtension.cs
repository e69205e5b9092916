using UnityEngine;

public static class TransformExtension {

	/// <summary>
	/// The z rotation, in degrees 0..360, that turns the transform's up (y) axis toward point in the
	/// x-y plane, the way the bullets face: a point straight above gives 0, straight right 270.
	/// </summary>
	public static float AngleToPoint2D(this Transform tf, Vector3 point) {
		Vector3 dir = point - tf.position;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f;
		return angle < 0 ? angle + 360f : angle;
	}

	/// <summary>
	/// Local position zero, local rotation identity, local scale one.
	/// </summary>
	public static void Reset(this Transform tf) {
		tf.localPosition = Vector3.zero;
		tf.localRotation = Quaternion.identity;
		tf.localScale = Vector3.one;
	}
}
