/// <summary>
/// Five named choices; DCDefault is zero, so it is the default value.
/// </summary>
public enum DCFileVersionControlType {
	DCDefault,
	noControl,
	overwrite,
	append,
	update
}
