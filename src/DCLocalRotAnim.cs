/*
 * Drives the flagged local Euler axes of an anchor from a curve of time since enable, and leaves
 * the other axes as they are.
 */
using UnityEngine;

/// <summary>
/// local軸でのanimCurveをkeyframe一つ基準にしてrotを変えるコンポーネントです。
/// </summary>
public class DCLocalRotAnim : MonoBehaviour {

	public bool x;
	public bool y;
	public bool z;

	public bool ignoreTimeScale;

	public bool randomStart;

	public AnimationCurve animCurve;

	public GameObject anchor;

	private Transform anchorTransform;

	private float startTime;

	void Awake() {
		if (anchor == null)
			anchor = gameObject;

		anchorTransform = anchor.transform;
	}

	private void OnEnable() {
		startTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		// Adding to startTime makes elapsed time start negative, by up to the last key's time, so
		// copies run out of phase; the curve needs at least one key.
		if (randomStart)
			startTime += Random.Range(0, animCurve[animCurve.length-1].time);
		if (anchor == null)
			anchor = gameObject;

		// The pose set on enable always uses curve time 0, whatever the random offset.
		float val = animCurve.Evaluate(0);
		anchorTransform.localEulerAngles = new Vector3(x ? val : anchor.transform.localEulerAngles.x, y ? val : anchor.transform.localEulerAngles.y, z ? val : anchor.transform.localEulerAngles.z);
	}
	
	private void Update() {
		float val = animCurve.Evaluate((ignoreTimeScale ? Time.realtimeSinceStartup : Time.time) - startTime);
		anchorTransform.localEulerAngles = new Vector3(x ? val : anchor.transform.localEulerAngles.x, y ? val : anchor.transform.localEulerAngles.y, z ? val : anchor.transform.localEulerAngles.z);
	}
}
