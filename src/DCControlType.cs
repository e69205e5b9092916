/// <summary>
/// How the player steers; SettingData keeps the same choice as the string "drag".
/// </summary>
public enum DCControlType {
	drag,
	tilt
}
