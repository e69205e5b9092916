using UnityEngine;

/// <summary>
/// One shot of the player's primary weapon: offset in the plane's local axes, extra angle and power.
/// </summary>
public class BulletOption {
	public Vector2 pos;
	public float angle;
	public int pow;
}
