/*
 * Shows a fraction as a percentage in a Text each time Val is set. When lowTextSize is zero it
 * uses the standard one-decimal format. Otherwise the decimal digit and % sign go inside a
 * rich-text size tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PercentText : MonoBehaviour {

  public Text percentText;
  public int lowTextSize;
  public string prefix;

  float val = 0f;

  public float Val
  {
    get
    {
      return val;
    }
    set
    {
      val = value;
      UpdateUI (val);
    }
  }

  void UpdateUI(float val) {
    if (lowTextSize == 0) {
      percentText.text = (string.IsNullOrEmpty(prefix) ? string.Empty : prefix) + val.ToString("p1");
    }
    else {
      // Rounded to one decimal first, so the decimal digit below stays within 0..9.
      float roundedPercent = Mathf.RoundToInt(val * 1000) / 10f;
      int intValue = 0;
      // The integer part is truncated toward zero. For val -0.1234 the rounded value is -12.3,
      // whose floor -13 lies below it, so intValue is -12 and the digit is 3.
      if (val >= 0)
        intValue = Mathf.FloorToInt(roundedPercent);
      else {
        if (Mathf.FloorToInt (roundedPercent) < roundedPercent)
          intValue = Mathf.FloorToInt (roundedPercent) + 1;
        else
          intValue = Mathf.FloorToInt (roundedPercent);
      }
      int smallValue = Mathf.RoundToInt ((Mathf.Abs (roundedPercent - intValue) * 10));
      // A zero digit is dropped: 0.5 gives 50.0, so the text is 50 followed by a resized %.
      if (smallValue > 0)
        percentText.text = (string.IsNullOrEmpty(prefix) ? string.Empty : prefix) + string.Format("{0}.<size={1}>{2}%</size>", intValue, lowTextSize, smallValue);
      else
        percentText.text = (string.IsNullOrEmpty(prefix) ? string.Empty : prefix) + string.Format("{0}<size={1}>%</size>", intValue, lowTextSize);
    }
  }
}
