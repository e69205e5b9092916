/*
 * On enable, makes this object the current UI of the SoloUIManager named soloName and reports true
 * through OnUIIsInArea. On disable, it reports false only if it is still that manager's current
 * UI.
 */
using UnityEngine;

public class SoloAssign : MonoBehaviour {
	public string soloName;

	void OnEnable () {
		SoloUIManager.PushUI(soloName, gameObject);

		SoloUIManager.dict.TryGetValue(soloName, out SoloUIManager sui);
		if (sui != null)
			sui.OnUIIsInArea.doAction(true);
    }
	
	void OnDisable () {
		SoloUIManager.dict.TryGetValue(soloName, out SoloUIManager sui);
		if (sui != null) {
			if(sui.currentUI == gameObject) {
				sui.OnUIIsInArea.doAction(false);
			}
		}
	}
}
