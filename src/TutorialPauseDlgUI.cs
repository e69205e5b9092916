/*
 * Tutorial pause dialog with a sensitivity slider: each change writes SettingData.sensitive and
 * refreshes the label, and while the FSM waits in waitForSpeedOptChange the first real change
 * hides the hand hint and releasing the slider sends CONTROLED.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPauseDlgUI : MonoBehaviour 
{
	public GameObject handMsg;

	public Slider sensitiveSlider;

	public Text sensitiveText;

	public PlayMakerFSM fsm;

	float oldVal;

	void OnEnable()
	{
		handMsg.SetActive (true);

		// Snapshot so UpdateUI can tell when the value actually changes.
		oldVal = SettingData.Instance.sensitive;
		UpdateUI ();
	}

	public void SliderEnd()
	{
		Debug.Log ("end");
		if (fsm.ActiveStateName == "waitForSpeedOptChange") 
		{
			fsm.SendEvent ("CONTROLED");
		}
	}

	private void UpdateUI()
	{
		if(sensitiveSlider != null)
		{
			if (oldVal != SettingData.Instance.sensitive) 
			{
				if (fsm.ActiveStateName == "waitForSpeedOptChange" && handMsg.activeInHierarchy) 
				{
					handMsg.SetActive (false);
				}
			}

			oldVal = SettingData.Instance.sensitive;


			// The value shows one decimal, so 2 reads 2.0.
			sensitiveText.text = string.Format("{0} <color=white>{1:0.0}</color>", Localization.Get("sensitive"), SettingData.Instance.sensitive);
		}
	}
	
	public void OnSensitiveChange()
	{
		SettingData.Instance.sensitive = sensitiveSlider.value;
		UpdateUI();
	}

	public void SendToTutorialControl(string msg)
	{
		TutorialControl.Instance.fsm.SendEvent(msg);
	}

	public void buttonAct_Help()
	{
		TutorialControl.Instance.fsm.SendEvent("HELP");
		DCUtility.SoundPopAtOrigin("help_bt", false);
	}
}
