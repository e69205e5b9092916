/*
 * Shows a long value on a UI Text. A changed Val counts from the old number to the new one through
 * DCAnimation, while the first set after enabling and ImmediatlyVal show it at once. A number
 * above a non-zero shortingLimit is shortened by DCUtility.intToSimple; any other number uses
 * formatString or plain ToString.
 */
using UnityEngine;

public class DCNumberCounting : MonoBehaviour {

	public UnityEngine.UI.Text numLabel;
	public UnityEngine.UI.Text effectLable;

	public string formatString;

	public string shortingFormayString;

	public int shortingLimit;

	// effectObjectをアクティベートリセットするタイプの効果発生器
	public GameObject effectObject;

	// 終了時のみStatusをアクティベートさせてる場合
	public GameObject endEffectbject;

	public int step = 20;

	public float animTime = 0.5f;

	public long val;

	private bool isStarted = false;

	/// <summary>
	/// Last value passed through Val or ImmediatlyVal, used to skip repeated sets and as the start
	/// of the count.
	/// </summary>
	private long oldNum;

	void Awake()
	{
		if (numLabel == null)
			numLabel = GetComponent<UnityEngine.UI.Text>();
	}
	
	void OnEnable() {
		// Stops any count left from before the disable and hides the effect objects until the next
		// change.
		DCAnimation.Stop(gameObject);
		if (effectObject != null)
			effectObject.SetActive(false);
		
		if (effectLable != null)
			effectLable.gameObject.SetActive(false);
		
		if (endEffectbject != null)
			endEffectbject.gameObject.SetActive(false);
	}

	void OnDisable() {
		isStarted = false;
	}

	public long Val {
		get {
			return val;
		}
		set {
			val = value;
			if (!isStarted) {
				DisplayNumber(val);
				isStarted = true;
			} else {
				// Setting the same value again neither recounts nor replays the effect.
				if (val == oldNum)
					return;
				StartNumAnim(val);

				if (effectObject != null) {
					effectObject.SetActive(false);
					effectObject.SetActive(true);
				}
			}
			oldNum = val;
			
		}
	}

	public long ImmediatlyVal {
		get {
			return val;
		}
		set {
			// Cancels a count in progress, whose later steps would otherwise overwrite the number
			// shown here.
			DCAnimation.Stop(gameObject);
			val = value;
			DisplayNumber(val);
			isStarted = true;
			oldNum = val;
		}
	}

	private void DisplayNumber(long num) {
		if (numLabel == null)
			return;

		if (string.IsNullOrEmpty(formatString)) {
			// A shortingLimit of 9999 shortens 10000 but prints 9999 in full, and a limit of 0
			// turns shortening off.
			if (num > shortingLimit && shortingLimit != 0) {
				numLabel.text = DCUtility.intToSimple(num, true);
			} else {
				numLabel.text = num.ToString();
			}
		} else {
			if (num > shortingLimit && shortingLimit != 0) {
				if (string.IsNullOrEmpty(shortingFormayString)) {
					numLabel.text = DCUtility.intToSimple(num, true);
				} else {
					numLabel.text = string.Format(shortingFormayString, DCUtility.intToSimple(num, true));
				}
			} else {
				numLabel.text = string.Format(formatString, num);
			}
		}
		// The effect label is toggled off and on each time a number is shown, and gets the same
		// text as the main label.
		if (effectLable != null) {
			effectLable.gameObject.SetActive(false);
			effectLable.gameObject.SetActive(true);
			if (string.IsNullOrEmpty(formatString)) {
				if (num > shortingLimit && shortingLimit != 0) {
					effectLable.text = DCUtility.intToSimple(num, true);
				} else {
					effectLable.text = num.ToString();
				}
			} else {
				if (num > shortingLimit && shortingLimit != 0) {
					if (string.IsNullOrEmpty(shortingFormayString)) {
						effectLable.text = DCUtility.intToSimple(num, true);
					} else {
						effectLable.text = string.Format(shortingFormayString, DCUtility.intToSimple(num, true));
					}
				} else {
					effectLable.text = string.Format(formatString, num);
				}
			}
		}
	}
	
	/// <summary>
	/// StringFormatで入った文法内の後にPercentとか付ける時の追加要素。
	/// </summary>
	public string Text {
		get {
			if (numLabel != null) {
				return numLabel.text;
			}
			return null;
		}
		set {
			if (numLabel != null) {
				numLabel.text = value;
			}
		}
	}

	/// <summary>
	/// Uses the same formatting as DisplayNumber, but leaves effectLable alone and turns
	/// endEffectbject on.
	/// </summary>
	private void FinalDisplayNum(long num) {
		if (numLabel == null)
			return;

		if (string.IsNullOrEmpty(formatString)) {
			if (num > shortingLimit && shortingLimit != 0) {
				numLabel.text = DCUtility.intToSimple(num, true);
			} else {
				numLabel.text = num.ToString();
			}
		} else {
			if (num > shortingLimit && shortingLimit != 0) {
				if (string.IsNullOrEmpty(shortingFormayString)) {
					numLabel.text = DCUtility.intToSimple(num, true);
				} else {
					numLabel.text = string.Format(shortingFormayString, DCUtility.intToSimple(num, true));
				}
			} else {
				numLabel.text = string.Format(formatString, num);
			}
		}

		if (endEffectbject != null) {
			endEffectbject.gameObject.SetActive(true);
		}
	}
	
	private void StartNumAnim(long num) {
		
		DCAnimation.Stop(gameObject);

		// The count begins one past the old value toward the new one, so 100 to 150 starts at 101
		// and 150 to 100 starts at 149.
		long startPoint = oldNum > num ? oldNum - 1 : oldNum + 1;

		DCAnimation.AddCountAnim(gameObject, startPoint, num, step, animTime, false, DisplayNumber, () => {
			FinalDisplayNum(num);
			},true, true);
		
	}
}
