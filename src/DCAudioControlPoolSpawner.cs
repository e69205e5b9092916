using UnityEngine;

/// <summary>
/// DCAudioControl of the pooled "audioPrefab": instead of being destroyed it goes back to the
/// "audio" pool, and it is counted as a playing copy of its clip while it plays.
/// </summary>
public class DCAudioControlPoolSpawner : DCAudioControl {

	AudioClip countedClip;

	public override void Startup() {
		base.Startup();
		Uncount();
		countedClip = source.clip;
		if (countedClip != null)
			AudioProvider.Instance.CountPlaying(countedClip, 1);
	}

	public override void Kill() {
		Uncount();
		PoolManagerUtility.Despawn("audio", transform, false);
	}

	void OnDisable() {
		Uncount();
	}

	void Uncount() {
		if (countedClip != null && AudioProvider.Instance != null)
			AudioProvider.Instance.CountPlaying(countedClip, -1);
		countedClip = null;
	}
}
