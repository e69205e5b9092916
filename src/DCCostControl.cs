/*
 * Renders a price into a Text and an optional icon Image, and the display refreshes only when Cost
 * or CostDouble is assigned. An unavailable price shows "-" and a free one shows a label or a
 * blank. Any other price shows its amount, abbreviated above shortingLimit, with an icon sprite
 * looked up by the cost type's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class DCCostControl : MonoBehaviour {

  public Image costType;
  public Text amountText;
  /// <summary>
  /// Zero or less turns abbreviation off, since both setters test shortingLimit &gt; 0 first.
  /// </summary>
  [Tooltip ("보유한 돈이 이 숫자를 넘는 경우 축약")]
  public int shortingLimit;
  [Tooltip ("display string before amount")]
  public string prefixString;

  DCCost cost;
  public DCCost Cost {
    get {
      return cost;
    }
    // The value must not be null, because its type is read at once. amountText must be assigned,
    // while costType may be left empty and is null-checked every time.
    set {
      cost = value;
      if ( cost.type == DCCostType.notAvailable ) {
        amountText.text = "-";
        if ( costType != null )
          costType.gameObject.SetActive(false);
      }
      else if ( cost.type == DCCostType.free ) {
        // A free cost shows FREE only when it carries a positive amount; otherwise the text is
        // blank.
        if ( cost.amount > 0 ) amountText.text = "FREE";
        else amountText.text = string.Empty;
        if ( costType != null )
          costType.gameObject.SetActive(false);
      }
      else {
        if ( shortingLimit > 0 &&  cost.amount > shortingLimit ) {
          amountText.text = DCUtility.intToSimple(cost.amount, true);
        }
        else {
          if ( string.IsNullOrEmpty(prefixString) ) {
            amountText.text = cost.amount.ToString();
          }
          else {
            amountText.text = prefixString + cost.amount.ToString();
          }
        }
        if ( costType != null ) {
          costType.gameObject.SetActive(true);
          // The sprite is found by the enum member name, e.g. "flower".
          costType.sprite = SpriteProvider.Instance.GetSprite(cost.type.ToString());
          if ( !costType.preserveAspect )
            costType.SetNativeSize();
        }
      }
    }
  }

  DCDoubleCost costDouble;
  public DCDoubleCost CostDouble {
    get {
      return costDouble;
    }
    set {
      costDouble = value;
      if ( costDouble.type == DCCostType.notAvailable ) {
        amountText.text = "-";
        if ( costType != null )
          costType.gameObject.SetActive(false);
      }
      else if ( costDouble.type == DCCostType.free ) {
        // Unlike Cost, a free double cost is always blank, whatever its amount.
        amountText.text = string.Empty;
        if ( costType != null )
          costType.gameObject.SetActive(false);
      }
      else {
        if ( shortingLimit > 0 &&  costDouble.Amount > shortingLimit ) {
          amountText.text = DCUtility.intToSimple(costDouble.Amount, true);
        }
        else {
          amountText.text = prefixString + DoubleExtension.SizedString(costDouble.Amount, 3);
        }
        if ( costType != null ) {
          costType.gameObject.SetActive(true);
          costType.sprite = SpriteProvider.Instance.GetSprite(costDouble.type.ToString());
          if ( !costType.preserveAspect )
            costType.SetNativeSize();
        }
      }
    }
  }

}
