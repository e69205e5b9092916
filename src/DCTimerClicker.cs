/*
 * Counts down limitTime seconds from enable or ResetTimer, in real or scaled time, showing the
 * rounded-up remainder and a shrinking gauge, then clicks activeButton when time runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DCTimerClicker : MonoBehaviour {
	public Text timerText;
	public float limitTime;
	public Image gaugeImage;
	public Button activeButton;
	
	public bool isRealTime;
	
	private float timer = 0;
	private float startRealTime;
	private bool isStart = false;
	
	private void OnEnable() {
		timer = 0;
		startRealTime = Time.realtimeSinceStartup;
		isStart = true;
	}
	
	public void ResetTimer() {
		isStart = true;
		timer = 0;
		startRealTime = Time.realtimeSinceStartup;
	}
	
	void Update () {
		if(!isStart) {
			return;
		}
		
		if(isRealTime) {
			timer = Time.realtimeSinceStartup - startRealTime;
		} else {
			timer += Time.deltaTime;
		}
		
		// E.g. limit 10 and timer 3.2 give the text 7 and a fill of 0.68.
		timerText.text = Mathf.Ceil(Mathf.Max(limitTime - timer, 0)).ToString();
		gaugeImage.fillAmount = (limitTime-timer)/limitTime;
		
		if(timer > limitTime) {
			// Cleared first so the click fires only once until the timer is restarted.
			isStart = false;
			activeButton.onClick.Invoke();
		}
	}
}
