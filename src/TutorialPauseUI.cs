/*
 * Pause button that forwards eventMessage to the tutorial FSM only when the tutorial is at step,
 * or at any step when step is -1.
 */
using UnityEngine;

public class TutorialPauseUI : MonoBehaviour 
{
    public int step;
    public string eventMessage;
    
    public void ButtonAct_Pause()
    {
        if (TutorialControl.Instance != null)
        {
            if (step == -1 || TutorialControl.Instance.tutorialStep == step)
            {
                TutorialControl.Instance.fsm.SendEvent(eventMessage);
                return;
            }            
        }        

    }
}
