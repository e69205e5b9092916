/*
 * Shows the plane selection tabs. The selected tab plays "on", holds the select mark and gets
 * wider gaps, and a lock mark covers each plane that is not bought. The choice is stored in
 * userData.Lastship, which is 1-based, and lock marks refresh on plane purchase changes.
 */
using UnityEngine;

public class SelectPlaneUI : MonoBehaviour
{
	public float startX;
	public float smallInterval;
	public float bigInterval;
	public Transform selectMark;
	
	public Animator[] btnAnimator;
	public GameObject[] lockMark;
	
	RectTransform[] btnPosTransform;
	int currentPlaneNum;
	
	void Awake() {
		
		btnPosTransform = new RectTransform[btnAnimator.Length];
		for (int i=0; i<btnPosTransform.Length; i++) {
			// Layout moves each animator's parent RectTransform, not the animator's own transform.
			btnPosTransform[i] = btnAnimator[i].transform.parent as RectTransform;
		}
		
	}
	
	
	void OnEnable() {
		
		if (DataClass.Instance==null || DataClass.Instance.userData==null)
			return;
		
		currentPlaneNum = DataClass.Instance.userData.Lastship;
		
		DataClass.Instance.userData.OnBuyplaneChange.OnAction += OnBuyplaneChange;
		

		UpdateLockMark();
		
		UpdateBtn();
	}
	
	void OnDisable() {
		
		if (DataClass.Instance==null || DataClass.Instance.userData==null)
			return;
		
		DataClass.Instance.userData.OnBuyplaneChange.OnAction -= OnBuyplaneChange;
	}
	
	void UpdateBtn(bool crossfade = false) {
		int planeNum = currentPlaneNum-1;
		// When the first tab is selected, the row starts bigInterval/18 further along.
		float x = startX+ ((planeNum==0)?bigInterval/18:0);

		selectMark.SetParent(btnAnimator[planeNum].transform);
		selectMark.localPosition = Vector3.zero;
		selectMark.localScale = Vector3.one;
		
		for (int i=0; i<btnAnimator.Length; i++) {

			if (crossfade)
				btnAnimator[i].CrossFade((i==planeNum) ? "on" : "off", 0.3f);
			else
				btnAnimator[i].Play((i==planeNum) ? "on" : "off", 0,0);

			btnPosTransform[i].anchoredPosition = new Vector2(x, 0);
			
			// Gaps on both sides of the selected tab are bigInterval and all other gaps are
			// smallInterval. With planeNum 1 and three tabs, x runs startX, startX+big,
			// startX+2·big.
			x+=  (i==planeNum || i+1 == planeNum) ? bigInterval : smallInterval;
		}
	}
	
	public void ButtonAct_Tab(int num) {
		
		if (currentPlaneNum == num) return;
		
		currentPlaneNum = num;
		
		DataClass.Instance.userData.Lastship = currentPlaneNum;
		
		UpdateBtn(true);
	}
	
	void OnBuyplaneChange(int index, string key, int val) {
		if (key == "plane")
			UpdateLockMark();
	}
	
	void UpdateLockMark() {
		for (int i=0; i<lockMark.Length; i++) {
			if (lockMark[i] != null)
				lockMark[i].SetActive(!(DataClass.Instance.userData.buyPlaneData[i+1].Plane == 1));
		}
	}

	
}
