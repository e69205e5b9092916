/*
 * Tutorial help overlay: turbo tabs follow the control side setting, and a tip is highlighted by
 * fading the others to half alpha while tipFocusTab marks it, with -1 meaning none.
 */
using UnityEngine;

public class TutorialHelpUI : MonoBehaviour 
{
	public DCTab [] turboTab;
	public CanvasGroup[] tipCanvas;
	public DCTab tipFocusTab;

	void OnEnable()
	{
		for(int i = 0; i < turboTab.Length; i++)
		{
			turboTab[i].TabSelect (SettingData.Instance.controlSideType);
		}
	}

	public void AllTipAppeear()
	{
		for(int i = 0; i < tipCanvas.Length; i++)
		{
			tipCanvas[i].alpha = 1.0f;
		}

		tipFocusTab.TabSelect (-1);
	}

	public void SpecificTipApprear(int num)
	{
		for(int i = 0; i < tipCanvas.Length; i++)
		{
			tipCanvas[i].alpha = (i == num)? 1.0f : 0.5f;
		}

		tipFocusTab.TabSelect (num);
	}

	public void ShowTip(int num)
	{
		tipFocusTab.TabSelect (num);
	}

	public void ButtonAct_ScreenTouch()
	{
		EnemyControl.Instance .TutorialDestruction();

		// Tutorial enemies are cleared before the FSM advances.
		TutorialControl.Instance.fsm.SendEvent ("NEXT");
	}
}
