using System.Collections.Generic;

/// <summary>
/// The seven planes: dodge chance and the price of each weapon level. cost[i] buys level i+1,
/// so the array length is the top level (primary 8, secondary 6).
/// </summary>
public class PlaneData {
	public static List<PlaneData> list;

	/// <summary>Percent.</summary>
	public float dodge;
	public DCCost[] primayWeaponUpgradeCost;
	public DCCost[] secondaryWeaponUpgradeCost;

	static readonly int[] primaryCoin = { 500, 1000, 2000, 4000, 7000, 12000 };
	static readonly int[] primaryFlower = { 30, 60 };
	static readonly int[] secondaryCoin = { 800, 1600, 3200, 6400 };
	static readonly int[] secondaryFlower = { 40, 80 };

	public static void MakeList() {
		list = new List<PlaneData>();
		for (int i = 0; i < 7; i++) {
			// Later planes dodge better and cost a quarter more per step.
			float rate = 1f + i * 0.25f;
			list.Add(new PlaneData {
				dodge = 10 + i * 2,
				primayWeaponUpgradeCost = Costs(primaryCoin, primaryFlower, rate),
				secondaryWeaponUpgradeCost = Costs(secondaryCoin, secondaryFlower, rate)
			});
		}
	}

	static DCCost[] Costs(int[] coin, int[] flower, float rate) {
		DCCost[] costs = new DCCost[coin.Length + flower.Length];
		for (int n = 0; n < costs.Length; n++) {
			costs[n] = (n < coin.Length)
				? new DCCost(DCCostType.coin, (int)(coin[n] * rate) / 100 * 100)
				: new DCCost(DCCostType.flower, (int)(flower[n - coin.Length] * rate));
		}
		return costs;
	}
}
