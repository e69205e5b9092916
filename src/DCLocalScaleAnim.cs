/*
 * Scales the flagged local axes of an anchor by a curve of time since enable times multiplier,
 * optionally relative to the scale at Awake. The start can be delayed and randomly phased, and
 * speedMultiflier stretches curve time. With disableOnAnimEnd the component turns itself off once
 * the curve length has passed.
 */
using UnityEngine;

public class DCLocalScaleAnim : MonoBehaviour {
	
	public bool x;
	public bool y;
	public bool z;
	
	public bool ignoreTimeScale;

	public bool disableOnAnimEnd;
	
	public bool randomStart;

	public bool scaleByInitScale;

	public float startDelay;

	public float multiplier = 1f;

	public float speedMultiflier = 1f;
	
	public AnimationCurve animCurve;
	
	public GameObject anchor;
	
	private Transform anchorTransform;
	
	private float startTime;

	private float animLength;

	private float endTime;

	private bool isStart;
	
	private Vector3 initScale;
	
	void Awake() {
		if (anchor == null)
			anchor = gameObject;
		
		anchorTransform = anchor.transform;

		// Curve length including the delay: the last key's time plus startDelay, so the curve
		// needs at least one key.
		animLength = animCurve[animCurve.length-1].time + startDelay;

		initScale = anchor.transform.localScale;
	}
	
	private void OnEnable() {
		isStart = true;
		// The start lies ahead by the delay plus any random phase, so elapsed time begins
		// negative.
		startTime = 
			(ignoreTimeScale ? Time.realtimeSinceStartup : Time.time)
				+ (randomStart ? Random.Range(0, animCurve[animCurve.length-1].time) : 0)
				+ startDelay;

		if (anchor == null)
			anchor = gameObject;
		float val = animCurve.Evaluate(0) * multiplier;
		anchorTransform.localScale = new Vector3(x ? scaleByInitScale ? val * initScale.x : val : anchor.transform.localScale.x, y ? scaleByInitScale ? val * initScale.y :  val : anchor.transform.localScale.y, z ? scaleByInitScale ? val * initScale.z : val : anchor.transform.localScale.z);

		// startTime already holds the delay and the random phase; animLength holds the delay too.
		endTime = startTime - startDelay + animLength;
	}
	
	private void Update() {
		if (!isStart)
			return;

		if (disableOnAnimEnd)
		{
			// Enabled at time 10 with delay 1, no random phase and a last key at 2, startTime is
			// 11, animLength 3 and endTime 13, regardless of speedMultiflier.
			if ((ignoreTimeScale && Time.realtimeSinceStartup > endTime) || (!ignoreTimeScale && Time.time > endTime))
			{
				isStart = false;
				enabled = false;
			}
		}
		float val = animCurve.Evaluate(speedMultiflier * ((ignoreTimeScale ? Time.realtimeSinceStartup : Time.time) - startTime)) * multiplier;
		anchorTransform.localScale = new Vector3(x ? scaleByInitScale ? val * initScale.x : val : anchor.transform.localScale.x, y ? scaleByInitScale ? val * initScale.y : val : anchor.transform.localScale.y, z ? scaleByInitScale ? val * initScale.z : val : anchor.transform.localScale.z);
	}
}
