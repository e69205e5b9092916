using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Waits and number counts that run over frames on a given object. They run as coroutines of a
/// hidden Runner component added to the object, so they stop when it is deactivated or destroyed,
/// and Stop ends every one of them on that object without calling their end actions.
/// ignoreTimeScale counts real time, so they go on while the game is paused (timeScale 0);
/// exclusive stops what already runs on the object first.
/// </summary>
public static class DCAnimation {

	public class Runner : MonoBehaviour {
	}

	public static void AddWaitAnim(GameObject obj, float time, Action onEnd, bool ignoreTimeScale = false, bool exclusive = false) {
		GetRunner(obj, exclusive).StartCoroutine(WaitAnim(time, onEnd, ignoreTimeScale));
	}

	/// <summary>
	/// Shows from at once, then moves to to in step even steps spread over time (easeOut makes
	/// the steps come faster at the start), showing each new value through onCount; the last value
	/// shown is to, then onEnd runs.
	/// </summary>
	public static void AddCountAnim(GameObject obj, long from, long to, int step, float time, bool easeOut,
	                                Action<long> onCount, Action onEnd, bool ignoreTimeScale = false, bool exclusive = false) {
		GetRunner(obj, exclusive).StartCoroutine(CountAnim(from, to, Mathf.Max(1, step), time, easeOut, onCount, onEnd, ignoreTimeScale));
	}

	public static void Stop(GameObject obj) {
		Runner runner = obj.GetComponent<Runner>();
		if (runner != null)
			runner.StopAllCoroutines();
	}

	static Runner GetRunner(GameObject obj, bool exclusive) {
		Runner runner = obj.GetComponent<Runner>();
		if (runner == null)
			runner = obj.AddComponent<Runner>();
		else if (exclusive)
			runner.StopAllCoroutines();
		return runner;
	}

	static float DeltaTime(bool ignoreTimeScale) {
		return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	static IEnumerator WaitAnim(float time, Action onEnd, bool ignoreTimeScale) {
		for (float t = 0; t < time; t += DeltaTime(ignoreTimeScale))
			yield return null;
		if (onEnd != null)
			onEnd();
	}

	static IEnumerator CountAnim(long from, long to, int steps, float time, bool easeOut,
	                             Action<long> onCount, Action onEnd, bool ignoreTimeScale) {
		long shown = from;
		if (onCount != null)
			onCount(from);
		float t = 0;
		while (t < time) {
			yield return null;
			t += DeltaTime(ignoreTimeScale);
			float p = Mathf.Clamp01(t / time);
			if (easeOut)
				p = 1 - (1 - p) * (1 - p);
			// Example: 0 to 100 in 20 steps shows 0, 5, 10 ... 100.
			long val = from + (long)Math.Round((to - from) * (Math.Floor(p * steps) / steps));
			if (val != shown) {
				shown = val;
				if (onCount != null)
					onCount(val);
			}
		}
		if (shown != to && onCount != null)
			onCount(to);
		if (onEnd != null)
			onEnd();
	}
}
