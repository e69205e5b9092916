using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading cover shown while a scene loads; its gauge shows the load progress.
/// </summary>
public class SceneTransition : MonoBehaviour {
	public static SceneTransition Instance;

	public Image gauge;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// progress is 0..1.
	/// </summary>
	public void SetGauge(float progress) {
		gauge.fillAmount = progress;
	}
}
