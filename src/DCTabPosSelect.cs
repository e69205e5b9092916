/*
 * Moves the single selectObj marker onto the selected tab's GameObject plus posOffset, in world or
 * local coordinates according to isWorldCood, either by a 0.1-second iTween ease or at once.
 */
using UnityEngine;

public class DCTabPosSelect : DCTab {


	public GameObject[] tabs;
	
	
	public GameObject selectObj;
	public Vector3 posOffset;
	
	public bool animateSelect;
	
	public bool isWorldCood;
	
	public override int GetTabLength(){
			
		tabLength=tabs.Length;
		return tabLength;
		
	}
	
	/// <summary>
	/// TabSelect calls this for an out-of-range index to hide the marker; the loop that follows
	/// then activates nothing.
	/// </summary>
	public override void OutOfRange(){
			 
		selectObj.SetActive(false);
			
	}
	
	
	 public override void ActivateEntity(int num){
		 
			// Shown again here so that the marker returns after an out-of-range selection hid it.
			selectObj.SetActive(true);
		 	
			if (isWorldCood){
				
				if (animateSelect){
				
                    iTween.Stop(selectObj);
		 	        iTween.MoveTo(selectObj, iTween.Hash("isLocal", false, "position", tabs[num].transform.position+posOffset, "time", 0.1f, "easetype", iTween.EaseType.easeInOutSine));
			
				}else{
			
		 			selectObj.transform.position=tabs[num].transform.position+posOffset;
			
				}
			}else{
				if (animateSelect){
				
                    iTween.Stop(selectObj);
		 	        iTween.MoveTo(selectObj, iTween.Hash("isLocal", true, "position", tabs[num].transform.localPosition+posOffset, "time", 0.1f, "easetype", iTween.EaseType.easeInOutSine));
			
				}else{
			
		 			selectObj.transform.localPosition=tabs[num].transform.localPosition+posOffset;
			
				}
				
				
			}
	}
	
	 public override void DeactivateEntity(int num){
		
		
		
	}
}
