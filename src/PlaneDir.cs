/// <summary>
/// Which way the plane leans: level, or toward its left or right.
/// </summary>
public enum PlaneDir {
	level,
	left,
	right
}
