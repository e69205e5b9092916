using UnityEngine;

/// <summary>
/// Plays the AudioSource on its object at the effect volume; with endWithSoundOver the object ends
/// (Kill) once the sound is over or stopped.
/// </summary>
public class DCAudioControl : DCObject {

	public bool endWithSoundOver;

	protected AudioSource source;
	bool isPlaying;

	/// <summary>
	/// Called after the source has been set up and before Startup.
	/// </summary>
	public void init() {
		source = GetComponent<AudioSource>();
		isPlaying = false;
	}

	public override void Startup() {
		base.Startup();
		source.volume *= SettingData.Instance.effectVolume;
		source.Play();
		isPlaying = true;
	}

	protected void Update() {
		if (isPlaying && endWithSoundOver && !source.isPlaying) {
			isPlaying = false;
			Kill();
		}
	}
}
