/*
 * Shows the selected tab by tinting its Image with activeColor and every other tab's Image with
 * deactieColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class DCTabColorSelect : DCTab {

	public Image[] tabs;

	public Color activeColor;
	public Color deactieColor;
	public override int GetTabLength(){
		
		tabLength=tabs.Length;
		return tabLength;
		
	}
	
	 public override void ActivateEntity(int num){
		
		
		tabs[num].color=activeColor;
		
	}
	
	 public override void DeactivateEntity(int num){
		
		
		 tabs[num].color=deactieColor;
		
	}
}
