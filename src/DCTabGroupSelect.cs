/*
 * Selects the same tab index on every DCTab in tabGroup at once, optionally on Awake or OnEnable
 * as startType chooses; each member checks the range against its own tab count.
 */
using UnityEngine;

public class DCTabGroupSelect : MonoBehaviour {

	public DCTab[] tabGroup;
		
	public StartType startType;
	public int firstTabs;
	
	public enum StartType{
		DontInit,
		InitWithOnEnable,
		InitWithAwake,
	}
	
	 void Awake(){
		
		
		if(startType==StartType.InitWithAwake)
			TabSelect(firstTabs);
		
	}
	
	 void OnEnable(){
	
		if(startType==StartType.InitWithOnEnable)
			TabSelect(firstTabs);
			
	}
	
	public void TabSelect(int num){
	   
		for (int i=0;i<tabGroup.Length;i++){
			tabGroup[i].TabSelect(num);
		}
		
	}
}
