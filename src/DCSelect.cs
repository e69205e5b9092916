/*
 * Base for selectors that show one of several choices. Select records currentSelect and lets
 * subclasses apply it either at once or animated. OnEnable selects firstSelect unless dontInit is
 * set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DCSelect : MonoBehaviour {
	
	
	public bool dontInit=true;
	
	public int firstSelect;
	public int selectLength;
	
	
	[HideInNormalInspectorAttribute]
	public int currentSelect;
	
	public virtual int GetSelectLength(){
		selectLength=0;
		return selectLength;
	}
	
	void Awake(){
		
		GetSelectLength();
		
	}
	
	
	void OnEnable(){
		
		if (dontInit) return;
		
		Select(firstSelect);
		
	}
	
		
	public void Select(int num,bool isAnimation=false){
		
		currentSelect=num;
		
		if (!isAnimation)
			ActivateSelectImmediatley(num);
		else
			ActivateSelect(num);
		
	}

	
	
	 public virtual void ActivateSelect(int num){
		
		
	}
	
	 /// <summary>
	 /// By default the instant path calls the animated one, so a subclass can override
	 /// ActivateSelect alone.
	 /// </summary>
	 public virtual void ActivateSelectImmediatley(int num){
		
		ActivateSelect(num);
		
	}
	

	
}
