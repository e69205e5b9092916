/*
 * Gives a coroutine delay measured in unscaled real time, so it still runs out while
 * Time.timeScale is zero; it checks once per frame.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil {
	// real time version of WaitForSeconds()
	public static IEnumerator WaitForRealSeconds(float time) {
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}
}
