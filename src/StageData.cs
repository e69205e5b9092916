using UnityEngine;

/// <summary>
/// One stage as set in AppData's inspector: the pattern numbers it plays in order ("pd" plus three
/// digits in PatternData), the coin bonus shown on stage select and its background material.
/// </summary>
[System.Serializable]
public class StageData {
	public int[] patternOrder;
	public int bonusCoinNum;
	public Material bgMAt;
}
