using UnityEngine;

/// <summary>
/// Background music on one AudioSource kept on a DontDestroyOnLoad object made on first use. The
/// source's volume is masterVolume (the track's volume) times the level set by setVolume (the
/// player's music switch, 0 while paused) times the fade between tracks. Fades count real time.
/// </summary>
public static class MusicManager {

	public static float masterVolume = 1;

	static AudioSource source;
	static AudioClip nextClip;
	static float level = 1, levelTarget = 1, levelSpeed;
	static float fade = 1, fadeOutSpeed, fadeInSpeed;

	class Runner : MonoBehaviour {
		void Update() {
			Step(Time.unscaledDeltaTime);
		}
	}

	/// <summary>
	/// Fades the current track out over fadeOut seconds, then starts clip and fades it in over
	/// fadeIn. The clip already playing goes on undisturbed.
	/// </summary>
	public static void play(AudioClip clip, float fadeOut, float fadeIn) {
		Init();
		if (clip == source.clip && source.isPlaying && nextClip == null)
			return;
		nextClip = clip;
		fadeOutSpeed = Speed(1, fadeOut);
		fadeInSpeed = Speed(1, fadeIn);
		if (!source.isPlaying)
			fade = 0;
		Step(0);
	}

	/// <summary>
	/// Moves the level to vol over time seconds (0: at once).
	/// </summary>
	public static void setVolume(float vol, float time) {
		Init();
		levelTarget = vol;
		levelSpeed = Speed(Mathf.Abs(vol - level), time);
		Step(0);
	}

	static float Speed(float distance, float time) {
		return time > 0 ? distance / time : float.PositiveInfinity;
	}

	static float Approach(float cur, float target, float speed, float dt) {
		float d = speed * dt;
		if (float.IsPositiveInfinity(speed) || Mathf.Abs(target - cur) <= d)
			return target;
		return cur + Mathf.Sign(target - cur) * d;
	}

	static void Init() {
		if (source != null)
			return;
		GameObject obj = new GameObject("MusicManager");
		Object.DontDestroyOnLoad(obj);
		source = obj.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.loop = true;
		obj.AddComponent<Runner>();
	}

	static void Step(float dt) {
		level = Approach(level, levelTarget, levelSpeed, dt);
		if (nextClip != null) {
			fade = Approach(fade, 0, fadeOutSpeed, dt);
			if (fade <= 0) {
				source.clip = nextClip;
				nextClip = null;
				source.Play();
				dt = 0;
			}
		}
		if (nextClip == null)
			fade = Approach(fade, 1, fadeInSpeed, dt);
		source.volume = masterVolume * level * fade;
	}
}
