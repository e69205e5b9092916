using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// One boss of a pattern: it enters from bossAppear toward the scene position named bossPos, then
/// moves by bossMove around it at bossRadius. "endBoss" is the stage's last boss.
/// </summary>
[System.Serializable]
public class BossOption {
	public enum AppearType {
		down,
		up,
		left,
		right
	}

	/// <summary>
	/// Read as int by BossManager: 0 stops after the slide, 1 slides along x only, 2 circles on the
	/// lower half, 3 circles fully.
	/// </summary>
	public enum MoveType {
		stop,
		side,
		semicircle,
		circle
	}

	[XmlIgnore]
	public GameObject bossObject;
	public string bossName;
	public string bossPos;
	public AppearType bossAppear;
	public MoveType bossMove;
	public float bossRadius;

	public BossOption() {
	}

	public BossOption(BossOption op) {
		bossObject = op.bossObject;
		bossName = op.bossName;
		bossPos = op.bossPos;
		bossAppear = op.bossAppear;
		bossMove = op.bossMove;
		bossRadius = op.bossRadius;
	}
}
