/*
 * Handles dialog buttons: Init stores a callback, and each click plays clickSound, passes the
 * chosen option to the callback, then closes the dialog through GameObjectProvider.
 */
using UnityEngine;
using System;

public class DlgButtonUI : MonoBehaviour {
	
	private Action<int> selectAction;
	public bool isOverlappdUI;
	public string clickSound="click";
	private DCAnimateClose animateClose;
	
	void Awake () {
		animateClose = GetComponent<DCAnimateClose> ();
	}

	public void Init(Action<int> handler){
		selectAction=handler;
	}
	
	public void ButtonActSelect(int selectOption){

		// Clicks that arrive while the dialog is already quitting or being killed are ignored.
		if (animateClose != null) {
			if(animateClose.isQuit || animateClose.isKill)
				return;
		}

		DCUtility.soundPopAtOrigin (clickSound, false);

		if(selectAction!=null){
			selectAction.Invoke(selectOption);
		}

		// Overlapped dialogs are quit instead of killed.
		if (isOverlappdUI)
			GameObjectProvider.Instance.QuitObject (gameObject);
		else
			GameObjectProvider.Instance.KillObject (gameObject);
	}
}
