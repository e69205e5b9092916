/*
 * Picks a random value between two curves evaluated at the same position.
 */
using UnityEngine;

[System.Serializable]
public class RangeCurve {
	public AnimationCurve minRange;
	public AnimationCurve maxRange;

	public float RangeEvaluate(float pos) {
		return Random.Range(minRange.Evaluate(pos), maxRange.Evaluate(pos));
	}
}
