/// <summary>
/// Two modes; Normal is zero, so a fresh field starts as Normal.
/// </summary>
public enum DCGameMode {
	Normal,
	Tutorial
}
