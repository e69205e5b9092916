/*
 * Keeps the shield and resurrection counts on screen, redrawing them on enable and on each
 * "shield" or "resurrection" player change while enabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class ProtectItemCountUI : MonoBehaviour
{
	
	public Text shieldCountText;
	public Text resurrectionCountText;
	
	void OnEnable() {
		// Without loaded user data nothing subscribes, and OnDisable skips unsubscribing under the
		// same test.
		if (DataClass.Instance==null || DataClass.Instance.userData==null)
			return;
		
		DataClass.Instance.userData.OnPlayerChange.OnAction += OnPlayerChange;
		
		UpdateUI();
	}
	
	void OnDisable() {
		if (DataClass.Instance==null || DataClass.Instance.userData==null)
			return;
		
		DataClass.Instance.userData.OnPlayerChange.OnAction -= OnPlayerChange;
	}
	
	
	void OnPlayerChange(string key, int val) {
		if (key == "shield" || key == "resurrection") 
			UpdateUI();
	}
	
	
	
	void UpdateUI() {
		shieldCountText.text = (DataClass.Instance.userData.Shield).ToString();
		resurrectionCountText.text = (DataClass.Instance.userData.Resurrection).ToString();
	}
}
