/*
 * A DCTab variant that shows the selected tab's sprite on one shared Image. Deactivation does
 * nothing because the next activation overwrites that sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class DCTabSpriteSelect : DCTab {

	public Sprite[] tabs;
	public Image targetSprite;
	
	public override int GetTabLength(){
		tabLength=tabs.Length;
		return tabLength;
	}
	
	public override void ActivateEntity(int num){
		targetSprite.sprite = tabs[num];
	}
	
	public override void DeactivateEntity(int num){
	}
}
