using UnityEngine;

/// <summary>
/// One entry of AudioProvider's sound table.
/// </summary>
[System.Serializable]
public class DCAudioData {
	public string name;
	public AudioClip clip;
	public float volume = 1;
	/// <summary>
	/// Distance at which the sound has faded out; full volume up to half of it.
	/// </summary>
	public float range = 500;
	public float spread;
	public float pitch = 1;
	public float spatialBlend;
	/// <summary>
	/// How many pooled copies of this sound may play at once; 0 is no limit.
	/// </summary>
	public int maxCopies;
}
