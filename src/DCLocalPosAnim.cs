/*
 * Moves a transform's local position between pos1 and pos2 by a curve of seconds since enable,
 * where 0 means pos1 and 1 means pos2.
 */
using UnityEngine;

public class DCLocalPosAnim : MonoBehaviour {
	
	public Vector3 pos1;
	public Vector3 pos2;

	public AnimationCurve animCurve;

	public Transform targetObject;
	private Transform myTransform;
	
	private float startTime;

	void Awake()
	{
		if (targetObject == null)
			targetObject = transform;

	}
	
	private void OnEnable() {
		startTime = Time.time;
		// Places the target at pos1 at once, before the first Update runs.
		targetObject.localPosition = Vector3.Lerp(pos1, pos2, 0);
	}

	private void Update() {
		targetObject.localPosition = Vector3.Lerp(pos1, pos2, animCurve.Evaluate(Time.time - startTime));
	}
}
