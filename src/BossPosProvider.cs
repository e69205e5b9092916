using UnityEngine;

/// <summary>
/// Scene object whose children are the named boss positions ("bossP010", ...).
/// </summary>
public class BossPosProvider : MonoBehaviour {
	static BossPosProvider Instance;

	void Awake() {
		Instance = this;
	}

	public static Transform GetBossPosition(string posName) {
		return Instance.transform.Find(posName);
	}
}
