/*
 * Keeps this object over a world-space target as seen on screen. The main camera projects the
 * target to viewport space, and the UI camera maps it back to world space; both cameras are found
 * by tag and cached.
 */
using UnityEngine;

public class ObjFollowUI : MonoBehaviour {
	public Transform targetTransform;
	
	private Transform myTrans;
	
	private Camera mainCam;
	private Camera uiCam;
	
	void Awake () {
		myTrans = transform;
	}
	
	void SetCam() {
		mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		uiCam = GameObject.FindGameObjectWithTag("CamUI").GetComponent<Camera>();
	}
	
	void OnEnable () {
		// Without DataClass.Instance the cameras are not looked up here; Update finds them.
		if(DataClass.Instance == null) {
			return;
		}
		
		if(mainCam == null) { 
			SetCam();	
		}
		// The viewport z, the distance from the main camera, is reused as the distance in front of
		// the UI camera.
		Vector3 screenPos = mainCam.WorldToViewportPoint(targetTransform.position);
		myTrans.position = uiCam.ViewportToWorldPoint(screenPos);
	}
	
	void Update () {
		if(targetTransform == null) {
			return;
		}
		if(mainCam == null) {
			SetCam();
		}
		Vector3 screenPos = mainCam.WorldToViewportPoint(targetTransform.position);
		myTrans.position = uiCam.ViewportToWorldPoint(screenPos);
	}
}
