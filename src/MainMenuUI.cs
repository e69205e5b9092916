using UnityEngine;

/// <summary>
/// Main menu panel; its screens are states of GameControl's FSM.
/// </summary>
public class MainMenuUI : MonoBehaviour {

	public void ButtonToShop() {
		GameControl.Instance.fsm.SendEvent("SHOP");
	}
}
