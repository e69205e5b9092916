/*
 * Touch handler that sends eventMessage to the tutorial FSM when the current tutorial step matches
 * step; -1 matches every step.
 */
using UnityEngine;
using System.Collections;

public class TutorialTouchMessage : MonoBehaviour 
{
    public int step;
    public string eventMessage;

	bool once;

	void OnEnable()
	{
		once = false;
	}

    public void TouchEvent()
    {
        if (TutorialControl.Instance != null)
        {
            if (step == -1 || TutorialControl.Instance.tutorialStep == step)
            {
                TutorialControl.Instance.fsm.SendEvent(eventMessage);
            }

           
        }        
    }

	/// <summary>
	/// Sends the event without the step check after two seconds of scaled time.
	/// </summary>
	IEnumerator WaitStart()
	{
		yield return new WaitForSeconds (2f);

		TutorialControl.Instance.fsm.SendEvent(eventMessage);
	}
}
