using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Message dialog with a title, an icon, a message and one or two buttons. The buttons call
/// DlgButtonUI.ButtonActSelect with 0 (first) or 1 (second); the back key sends
/// ButtonActType.BACK the same way.
/// </summary>
public class Dialogue : MonoBehaviour {

	public Text titleText;
	public Image iconImage;
	public Text messageText;
	public Text button0Text;
	public Text button1Text;
	/// <summary>
	/// Hidden when the dialog has one button.
	/// </summary>
	public GameObject button1Object;

	/// <summary>
	/// An empty title or a null icon hides that part; a null button1 leaves one button.
	/// isOverlapped quits the dialog on a press instead of killing it. sound0 plays for the first
	/// button, sound1 for any other choice (the second button or back), in place of DlgButtonUI's
	/// click sound.
	/// </summary>
	public void Init(string title, Sprite icon, string message, string button0, string button1,
	                 Action<int> onSelect, bool isOverlapped, string sound0, string sound1) {
		if (titleText != null) {
			titleText.text = title;
			titleText.gameObject.SetActive(!string.IsNullOrEmpty(title));
		}
		if (iconImage != null) {
			iconImage.sprite = icon;
			iconImage.gameObject.SetActive(icon != null);
		}
		messageText.text = message;
		button0Text.text = button0;
		if (button1Text != null)
			button1Text.text = button1;
		if (button1Object != null)
			button1Object.SetActive(button1 != null);

		DlgButtonUI buttonUI = GetComponent<DlgButtonUI>();
		buttonUI.isOverlappdUI = isOverlapped;
		buttonUI.clickSound = string.Empty;
		buttonUI.Init(delegate(int num) {
			DCUtility.soundPopAtOrigin(num == 0 ? sound0 : sound1, false);
			if (onSelect != null)
				onSelect(num);
		});
	}
}
