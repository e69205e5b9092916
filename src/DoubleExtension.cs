public static class DoubleExtension {

	/// <summary>
	/// Plain digits, never an exponent, with at most decimals digits after the point and no
	/// trailing zeros: 1234567 gives "1234567", 2.5 gives "2.5", 1.23456 with 3 gives "1.235".
	/// </summary>
	public static string SizedString(this double val, int decimals) {
		return val.ToString("0." + new string('#', decimals), System.Globalization.CultureInfo.InvariantCulture);
	}
}
