/// <summary>
/// Choice numbers sent to ButtonActSelect besides the buttons' own 0, 1, 2. BACK comes from the
/// back key; DlgExitInGame closes silently on it.
/// </summary>
public enum ButtonActType {
	BACK = 10,
}
