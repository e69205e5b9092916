/*
 * Serializable price whose amount is kept as text in amountS and parsed back to a double on each
 * read.
 */
using UnityEngine;

[System.Serializable]
public class DCDoubleCost {
  public DCCostType type;
	public string amountS;
  public double addBase;
  public double powBase;
  public double maxAmount;
  public DCDoubleCost (DCCostType cType, double amt = 0) {
    type = cType;
    amountS = amt.ToString();
  }

	public double Amount {
		get {
			double tmp = 0.0;
			try {
				// Text that cannot be parsed is logged and read as 0.
				tmp = double.Parse(amountS);
			} catch {
				Debug.Log("string is not double type");
			}
			return tmp;
		}
		set {
      amountS = value.ToString();
    }
	}
}
