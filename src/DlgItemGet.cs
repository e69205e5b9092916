using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// "Item received" dialog: shows the amount; closing it by any button or by back calls onDone.
/// </summary>
public class DlgItemGet : MonoBehaviour {

	public Text amountText;

	public void Init(int amount, Action onDone) {
		amountText.text = "+" + amount.ToString();
		GetComponent<DlgButtonUI>().Init(delegate(int num) {
			if (onDone != null)
				onDone();
		});
	}
}
