/*
 * On click, closes parentObj by destroying or deactivating it, going through GameObjectProvider
 * when its Instance exists, and by default waiting until the end of the frame first.
 */
using UnityEngine;
using System.Collections;

public class DCButtonToClose : DCButtonToAction {

	public GameObject parentObj;
	public bool closeAndDestroy;
	
	public bool ignoreWaitEndOfFrame;

	public override void ButtonAct()
	{
		// An inactive object cannot start a coroutine, so in that case it closes at once.
		if (gameObject.activeSelf)
		if (ignoreWaitEndOfFrame)
			Close();
		else
			StartCoroutine(CloseAct());
		else{
			Close();
				
		}
			
	}

	IEnumerator CloseAct(){
		
		yield return new WaitForEndOfFrame();
		
		Close();
		
	}

	void Close(){
		 
		if (closeAndDestroy){
			
			if (GameObjectProvider.Instance!=null)
				GameObjectProvider.Instance.KillObject(parentObj);
			else
				Destroy(parentObj);
			
		}else{

			if (GameObjectProvider.Instance!=null)
				GameObjectProvider.Instance.QuitObject(parentObj);
			else
				parentObj.SetActive(false);
			
			
		}
		
	}
}
