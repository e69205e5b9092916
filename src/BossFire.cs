using UnityEngine;

/// <summary>
/// One fire option of a boss (set on the boss prefab): every fireInterval seconds it fires fireType
/// with the prefab named fireName from respawn[fireRespawn], offset by pos and turned by angle.
/// pow is set from the stage when the boss starts.
/// </summary>
[System.Serializable]
public class BossFire {
	public float fireInterval;
	public BossFireType fireType;
	public string fireName;
	public int fireRespawn;
	public Vector2 pos;
	public float angle;
	public float speed;
	public bool targeting;
	[HideInInspector]
	public int pow;
}
