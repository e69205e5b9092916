/*
 * Base for tab controls. GetTabLength sets tabLength from the subclass's items. TabSelect
 * activates the chosen index and deactivates the rest through overridable hooks, and startType can
 * make it run on Awake or OnEnable.
 */
using UnityEngine;

public class DCTab : MonoBehaviour {

	public int firstTabs;
	public StartType startType;

	public enum StartType{
		DontInit,
		InitWithOnEnable,
		InitWithAwake,
	}
	
	protected int currentTabs;
	public int tabLength;
	
	
	public virtual int GetTabLength(){
		tabLength=0;
		return tabLength;
	}
	
	void Awake(){
		
		// Runs first so that tabLength is set before any TabSelect loops over it.
		GetTabLength();
		
		if(startType==StartType.InitWithAwake)
			TabSelect(firstTabs);
		
	}
	
	void OnEnable(){
	
		if(startType==StartType.InitWithOnEnable)
			TabSelect(firstTabs);
			
	}
	
	public void TabAllActive(){
	  	
	  	currentTabs=-2;
	  
	 	for (int i=0;i<tabLength;i++){
	  		
	  			ActivateEntity(i);
	  	}

	}
	
	public virtual GameObject GetCurrentTabObject(){
		
		
		if (currentTabs<0) return null;
	
	   return null; 
	}

		public int GetCurrentTab(){
		return currentTabs;
	}
	
	public void TabSelect(int num){
	  
	  		currentTabs=num;
	  
	   		// An out-of-range index still reaches the loop, which then deactivates every tab; for
	   		// example, -1 leaves no tab active.
	   		if (num<0 || num>=tabLength){
				
	      		OutOfRange();
			  
	   		}
	   
	   		for (int i=0;i<tabLength;i++){
	  		
	  		if (i==num)
	  			ActivateEntity(i);
	  		else
	  			DeactivateEntity(i);
	  		}
		
	}
	
	public virtual void OutOfRange(){
		
		
	}
	 public virtual void ActivateEntity(int num){
		
		
	}
	
	 public virtual void DeactivateEntity(int num){
		
		 
	 }
	
}
