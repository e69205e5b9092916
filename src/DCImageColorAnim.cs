/*
 * Tints a UI Image by blending startColor into endColor with a curve of seconds since enable,
 * using unscaled time when ignoreTimeScale is set.
 */
using UnityEngine;

public class DCImageColorAnim : MonoBehaviour {
	
	public UnityEngine.UI.Image img;
	public AnimationCurve animCurve;

	public Color startColor;
	public Color endColor;

	public bool ignoreTimeScale;

	private float startTime;

	private void OnEnable() {
		startTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		
		if (img == null) img = gameObject.GetComponent<UnityEngine.UI.Image>();
	}
	
	private void Update() {
		img.color = Color.Lerp(startColor, endColor, animCurve.Evaluate((ignoreTimeScale ? Time.realtimeSinceStartup : Time.time) - startTime));
	}
	
	/// <summary>
	/// Restarts the curve from zero and applies its first colour at once instead of waiting for
	/// Update.
	/// </summary>
	public void OnRefresh() {
		startTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		img.color = Color.Lerp(startColor, endColor, animCurve.Evaluate((ignoreTimeScale ? Time.realtimeSinceStartup : Time.time) - startTime));
	}
}
