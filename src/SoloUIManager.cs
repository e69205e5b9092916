/*
 * Tracks one current UI object per manager, with managers registered in a static dictionary under
 * their GameObject name. PushUI closes the previous current UI before recording the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoloUIManager : MonoBehaviour {
	public static Dictionary<string,SoloUIManager> dict;

	[HideInNormalInspector]
	public GameObject currentUI;

	public DCAction<bool> OnUIIsInArea;
	
	protected void OnEnable () {
		if(dict==null)
			dict = new Dictionary<string, SoloUIManager>();
		// A later manager with the same name replaces the earlier entry.
		dict[gameObject.name] = this;
	}

	public static void PushUI(string soloName, GameObject uiObject) {
		if(dict==null)
			dict = new Dictionary<string, SoloUIManager>();
		// An unregistered name records nothing.
		if(!dict.ContainsKey(soloName))
			return;

		var sui = dict[soloName];
		if(sui.currentUI!=null&&sui.currentUI==uiObject)
			return;
		DCAnimateClose dac=null;
		if(sui.currentUI!=null)
			dac = sui.currentUI.GetComponent<DCAnimateClose>();
		// Only an active previous UI that is not already closing gets closed: it is killed when
		// tagged "UIInstance" and quit otherwise.
		if(sui.currentUI!=null&&sui.currentUI.activeSelf) {
			if(dac==null || (!dac.isQuit && !dac.isKill)) {
				if(sui.currentUI.tag=="UIInstance")
					GameObjectProvider.Instance.KillObject (sui.currentUI);
				else
					GameObjectProvider.Instance.QuitObject (sui.currentUI);
			}
		}
		sui.currentUI=uiObject;
	}

}
