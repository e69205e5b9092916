/*
 * Serializable price made of a cost type and an integer amount; the default constructor gives zero
 * of type flower.
 */
using UnityEngine;

[System.Serializable]
public class DCCost {
  public DCCostType type;
  public int amount;

  public DCCost() {
    type = DCCostType.flower;
    amount = 0;
  }

  public DCCost(DCCostType cType, int amt = 0) {
    type = cType;
    amount = amt;
  }

  /// <summary>
  /// Keeps the type and charges 1 - p of the amount, rounded up: amount 99 with p 0.25 gives 74.25,
  /// so 75.
  /// </summary>
  public DCCost GetSaleCost(float p) {
    return new DCCost(type, Mathf.CeilToInt(amount * (1-p)));
  }

  public string ToString( string prefix="", string postfix="") {
    switch( type ) {
      case DCCostType.free:
        return "Free";
      case DCCostType.notAvailable:
        return "Not available";
    default:
      return string.Empty;
    }
  }

  public string ToString(int limitCost, string prefix="", string postfix="") {
    switch( type ) {
          case DCCostType.free:
      return "Free";
    case DCCostType.notAvailable:
      return "Not available";
    default:
      return string.Empty;
    }
  }
}
