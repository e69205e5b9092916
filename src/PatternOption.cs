using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// One wave of a pattern: after enemyWait seconds, enemyCount groups come enemyInterval seconds
/// apart, each a rectPos.x by rectPos.y grid (a zero in either gives one enemy). enemyObject is the
/// stage's enemy prefab, set when the pattern starts.
/// </summary>
[System.Serializable]
public class PatternOption {
	[XmlIgnore]
	public GameObject enemyObject;
	public float enemyWait;
	public int enemyCount;
	public float enemyInterval;
	public Vector2 rectPos;
}
