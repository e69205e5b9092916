/*
 * Shows the selected tab by putting its Sprite from tabs on targetImage, optionally resizing the
 * image to native size; deselecting does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DCTabImageAssign : DCTab {

	public Sprite[] tabs;
	
	
	public Image targetImage;
	
	public bool makeNativeSize;
	
	public override int GetTabLength(){
		
		tabLength=tabs.Length;
		return tabLength;
		
	}
	
	 public override void ActivateEntity(int num){
		
		
		targetImage.sprite=tabs[num];
		
		if (makeNativeSize)
			targetImage.SetNativeSize();
		
	}
	
	 public override void DeactivateEntity(int num){
		
		
	}
}
