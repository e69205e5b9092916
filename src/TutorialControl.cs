/*
 * Shared tutorial state: a static Instance through which the tutorial UI components reach the
 * PlayMaker fsm, plus a step number and a double-tap counter that reset whenever the object is
 * enabled.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour 
{
    public static TutorialControl Instance;

    public PlayMakerFSM fsm;

    public int tutorialStep;
    public int doubleTapRepeatCount;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        tutorialStep = 0;
        doubleTapRepeatCount = 0;
    }   

    public void SetTutorialStep(int num)
    {
        tutorialStep = num;
    }

    public void IncreaseDoubleTapCount()
    {
		doubleTapRepeatCount ++;

        // The hint toast appears on the first and third double taps only.
        if (doubleTapRepeatCount == 1 || doubleTapRepeatCount == 3)
        {
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("tutorial05"), string.Empty);
        }
    }

    public void TutorialEnd()
    {
		SettingData.Instance.tutorialStep = 1;
		PlayerPrefs.SetInt("tutorialStep", 1);

		// Deactivating does not stop this method, so the achievement and exit event below still
		// run.
		gameObject.SetActive (false);

		AchievementHandler.Instance.DoAchievementUnlock ("ACHIEVEMENT_ID_TUTORIAL");
		
		if (DataClass.Instance.gameData.gameMode == DCGameMode.Tutorial) 
		{
			GameControl.Instance.fsm.SendEvent ("EXITGAME");
		}
    }

	public bool IsDoubleTapTipEnd()
	{
		EnemyControl.Instance .TutorialDestruction();
		return true;
	}
}
