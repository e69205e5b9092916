/*
 * Shows the player's power level on a slot gauge and sells one more level for spPackCost. A buy
 * opens a cost dialog whose answer goes to BuySelect. A successful buy raises Powerlevel, and its
 * change event updates the gauge while this object is enabled.
 */
using UnityEngine;


public class SpPackUI : MonoBehaviour
{
	public SlotGaugeUI spPack;
	
	
	void OnEnable() {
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
		if (key == "powerlevel")
			UpdateUI();
	}
	
	void UpdateUI() {
		// Refreshed on enable and on each "powerlevel" change, so a buy in BuySelect appears
		// without a direct call.
		spPack.Val = DataClass.Instance.userData.Powerlevel;
	}
	
	public void ButtonAct_Buy() {
		
		// At a Powerlevel of 3 or more the slots are full: a warning toast shows and no dialog
		// opens.
		if (DataClass.Instance.userData.Powerlevel >= 3) {
			ToasterMessage.Instance.SetImageMessage(SpriteProvider.Instance.GetSprite("icon-warning"), Localization.Get("NotEnoughSlot")
              , "help_bt");
		} else {
			
			DialogueCost dlg = PrefabProvider.Instance.InstancePrefab("dlgCost", null, "UIAnchor")
				.GetComponent<DialogueCost>();
			dlg.Init(string.Empty, 
					 SpriteProvider.Instance.GetSprite("btn-p"), 
					 Localization.Get("buySpPack"),
					 Localization.Get("yes"), Localization.Get("no"),
					 AppData.Instance.spPackCost,
					 BuySelect, false,
					 "pop_yes", "pop_no"
					 );
			
			
		}
	}
	
	/// <summary>
	/// Only 0, the "yes" button, buys: "no" (1) and the back key (10) do not. Cost is charged only
	/// after confirmation, and Powerlevel rises only if ConsumeCost succeeds.
	/// </summary>
	void BuySelect (int selectNum) {
		if (selectNum != 0) {
			return;	
		}
		
		if (DataClass.Instance.userData.ConsumeCost(AppData.Instance.spPackCost)) {
			DataClass.Instance.userData.Powerlevel++;
		} else {
			NotEnoughCredit.PopNotEnoughDig(AppData.Instance.spPackCost, null);
		}
	}
	
}
