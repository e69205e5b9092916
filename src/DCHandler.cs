/// <summary>
/// Holds only Handler, a delegate type that takes no arguments and returns nothing.
/// </summary>
public static class DCHandler {
	public delegate void Handler();
}
