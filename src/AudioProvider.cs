using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sound table, filled in the inspector, looked up by name. It also counts the pooled copies
/// of each clip now playing, for the copy limit.
/// </summary>
public class AudioProvider : MonoBehaviour {
	public static AudioProvider Instance;

	public DCAudioData[] audioData;

	Dictionary<string, DCAudioData> dict;
	Dictionary<AudioClip, int> playing = new Dictionary<AudioClip, int>();

	void Awake() {
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		dict = new Dictionary<string, DCAudioData>();
		if (audioData == null)
			return;
		foreach (DCAudioData ad in audioData) {
			if (ad != null && !string.IsNullOrEmpty(ad.name))
				dict[ad.name] = ad;
		}
	}

	/// <summary>
	/// Null for an empty or unknown name.
	/// </summary>
	public DCAudioData GetAudioData(string audioName) {
		DCAudioData ad;
		if (string.IsNullOrEmpty(audioName) || !dict.TryGetValue(audioName, out ad))
			return null;
		return ad;
	}

	public AudioClip GetAudioClip(string audioName) {
		DCAudioData ad = GetAudioData(audioName);
		return ad == null ? null : ad.clip;
	}

	/// <summary>
	/// False when maxCopies copies of the sound already play.
	/// </summary>
	public bool GetSoundIsAvailable(DCAudioData ad) {
		if (ad.maxCopies <= 0 || ad.clip == null)
			return true;
		int count;
		playing.TryGetValue(ad.clip, out count);
		return count < ad.maxCopies;
	}

	/// <summary>
	/// Kept by DCAudioControlPoolSpawner: +1 when a copy starts, -1 when it ends.
	/// </summary>
	public void CountPlaying(AudioClip clip, int add) {
		int count;
		playing.TryGetValue(clip, out count);
		playing[clip] = Mathf.Max(0, count + add);
	}

	/// <summary>
	/// Sets the source up from the table entry, at the effect volume, and plays it. Unknown names
	/// are ignored.
	/// </summary>
	public void PlayAudioSource(AudioSource source, string audioName) {
		DCAudioData ad = GetAudioData(audioName);
		if (source == null || ad == null)
			return;
		source.clip = ad.clip;
		source.volume = ad.volume * SettingData.Instance.effectVolume;
		source.pitch = ad.pitch;
		source.spatialBlend = ad.spatialBlend;
		source.maxDistance = ad.range;
		source.minDistance = ad.range / 2;
		source.spread = ad.spread;
		source.Play();
	}
}
