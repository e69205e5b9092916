using UnityEngine;

public class StartAndFillRect : MonoBehaviour {

  public float extendSize;

  void Start () {
    RectToFill ();
  }

  /// <summary>
  /// Stretches the rect to fill its parent, with extendSize added on both axes.
  /// </summary>
  void RectToFill () {
    RectTransform rt = transform as RectTransform;
    rt.sizeDelta = new Vector2 (extendSize, extendSize);
    rt.anchorMin = Vector2.zero;
    rt.anchorMax = Vector2.one;
    rt.localPosition = Vector3.zero;
    rt.localScale = Vector3.one;
    rt.pivot = Vector2.one * 0.5f;
  }
}
