/*
 * On click, switches the object named toggleObjectName and toggelObject between active and
 * inactive through GameObjectProvider, starting them with arg; enabling or disabling this
 * component can start or quit them too.
 */
using UnityEngine;

public class DCButtonToToggleObject : DCButtonToAction {

	public GameObject toggelObject;
	public string toggleObjectName;

	public string arg;

	public bool enableTogether;
	public bool disableTogether;
	
	public bool startAndDisable;

	void OnEnable(){
		
		if (enableTogether || startAndDisable)
			{
			
				// If both flags are set, enableTogether wins and the targets are started.
				if (enableTogether){
				GameObjectProvider.Instance.StartupObject(toggleObjectName,arg);
				GameObjectProvider.Instance.StartupObject(toggelObject,arg);
				}else{
					
				GameObjectProvider.Instance.QuitObject(toggleObjectName);
				GameObjectProvider.Instance.QuitObject(toggelObject);
					
				}
			}
	}
	
	void OnDisable()
	{
		if (disableTogether)
			if (GameObjectProvider.Instance!=null)
			{
				GameObjectProvider.Instance.QuitObject(toggleObjectName);
				GameObjectProvider.Instance.QuitObject(toggelObject);
			}
	}
	
	public override void ButtonAct()
	{
		
		GameObject target=GameObjectProvider.Instance.GetObject(toggleObjectName);
		
		if (target!=null){
		// Each target switches on its own, so one may open while the other closes.
		if (target.activeSelf){
		
			GameObjectProvider.Instance.QuitObject(target);
			
		}else{
			
			GameObjectProvider.Instance.StartupObject(target,arg);
			
		}}
		
		if (toggelObject!=null){
		if (toggelObject.activeSelf){
		
			GameObjectProvider.Instance.QuitObject(toggelObject);
			
		}else{
			
			GameObjectProvider.Instance.StartupObject(toggelObject,arg);
		}}
	}
}
