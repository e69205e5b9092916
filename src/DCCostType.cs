/// <summary>
/// Price kinds; UserData pays flower from Wing and coin from Coin.
/// </summary>
public enum DCCostType {
	flower,
	coin,
	free,
	notAvailable
}
