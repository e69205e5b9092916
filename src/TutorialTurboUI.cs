/*
 * Tutorial turbo button: it fires the gauge's power use, forwards eventMessage under the same step
 * rule as the other tutorial buttons, then quits its own object whatever the step.
 */
using UnityEngine;

public class TutorialTurboUI : MonoBehaviour 
{
	public int step;
	public string eventMessage;
	
	public void ButtonAct_TutoTurbo()
	{
		TurboWeaponGaugeCircleUI gauge = GameObject.FindObjectOfType(typeof(TurboWeaponGaugeCircleUI)) as TurboWeaponGaugeCircleUI;
		if (gauge != null)
		{
			gauge.ButtonAct_PowerUse();
		}
		
		if (TutorialControl.Instance != null)
		{
			if (step == -1 || TutorialControl.Instance.tutorialStep == step)
			{
				TutorialControl.Instance.fsm.SendEvent(eventMessage);
			}            
		}       
		
		GameObjectProvider.Instance.QuitObject(gameObject);
	}
}
