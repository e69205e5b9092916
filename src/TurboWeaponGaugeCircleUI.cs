/*
 * Circular turbo gauge that charges while the player has control and drains while turbo is in use.
 * The value counts in stages of 20. The fill shows progress within the current stage, gaugeColor
 * is indexed by stage, and the stage number drives the active mark. Pressing the button toggles
 * gameData.PowerMode between 1 and 0, and OnPlayerRestart ends turbo. Charging is skipped while
 * the tutorial step is 0 or the game mode is Tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TurboWeaponGaugeCircleUI : MonoBehaviour
{
	public Image gaugeBack;
	public Image gaugeFront;
	public Image gaugeEffect;

	public Color[] gaugeColor;

	public Transform arrowHeadAnchor;
	public Image arrowHead;

	private Button powerButton;

	private Transform arrowHeadDirAnchor;
	public bool isUse;
	
	public GameObject activeMarkObj;
	public Text activeNumText;

	public DCTab chargeAnimTab;

	private float maxGauge;
	private float gauge;
	private bool fullGauge;

	private float upSpeed;
	private float downSpeed;
	private int markNumber;

    private float oldValue;

    void Awake()
	{
		arrowHeadDirAnchor = arrowHead.transform;
	}

    /// <summary>
    /// Charge rate per second by power level is 1 for level 1, 1.4 for level 2 and 2 for level 3,
    /// and 1 for any other value. With a maximum of level times 20, level 2 fills 40 units in about
    /// 28.6 s.
    /// </summary>
    private float CalGauge(int powerLevel)
    {
        switch (powerLevel)
        {
            case 1:
                return 1f;
            case 2:
                return 1.4f;
            case 3:
                return 2f;
        }
        return 1;
    }

	void OnEnable()
	{
        oldValue = 0;

		DataClass.Instance.gameData.PowerMode = 0;
		
		gauge = 0;
		fullGauge = false;
		upSpeed = CalGauge(DataClass.Instance.userData.Powerlevel);
		maxGauge = DataClass.Instance.userData.Powerlevel * 20;
		
		// Drain is two units per second at every level, so a full level-3 gauge of 60 lasts 30 s.
		downSpeed = 2;

		powerButton = GetComponent<Button>();

		chargeAnimTab.TabSelect(0);

		UpdateMark(0);
		UpdateMarkAndGauge();
		PlayerControl.Instance.OnPlayerRestart.OnAction += OnTurboEnd;
	}

	void OnDisable()
	{
		if (PlayerControl.Instance != null)
			PlayerControl.Instance.OnPlayerRestart.OnAction -= OnTurboEnd;
	}

	void Update()
	{
		if (PlayerControl.Instance == null || !PlayerControl.Instance.IsControll)
			return;

		if (isUse)
		{
			// Draining runs down to zero, then resets to charge mode with PowerMode 0.
			gauge -= Time.deltaTime * downSpeed;
			if (gauge <= 0)
			{
				DataClass.Instance.gameData.PowerMode = 0;

				gauge = 0;
				isUse = false;
				fullGauge = false;

				chargeAnimTab.TabSelect(0);
			}
			UpdateMarkAndGauge();
		}
        else if(SettingData.Instance.tutorialStep != 0 && DataClass.Instance.gameData.gameMode != DCGameMode.Tutorial)
        {
            if (fullGauge == false)
            {
                gauge += Time.deltaTime * upSpeed;
                UpdateMarkAndGauge();

                if (gauge >= maxGauge)
                {
                    chargeAnimTab.TabSelect(1);
                    gauge = maxGauge;
                    fullGauge = true;
                }
            }
        }
	}

    public void PowerGaugeFull()
    {
        if (arrowHeadDirAnchor == null)
            return;

        // The coroutine starts only when the parent object is active, because Unity cannot start
        // coroutines on inactive objects.
        if (transform.parent.gameObject.activeSelf)
        {
            StartCoroutine("FullGaugeAni");
        }
    }

    private IEnumerator FullGaugeAni()
    {
        while (true)
        {
            // Adds 0.5 every 0.03 s until the gauge reaches one full stage of 20; from 0 that
            // takes 40 steps, about 1.2 s.
            gauge += 0.5f;
            UpdateMarkAndGauge();
            if (gauge >= 20.0f)
                break;
            yield return new WaitForSeconds(0.03f);
        }
    }

	private void UpdateMarkAndGauge()
	{
		// For example, a gauge of 47 gives stage 2 and a fill of 0.35.
		float fill = (gauge%20f) / 20f;
		int stage = (int)gauge/20;

        // gaugeColor needs at least stage count plus two entries, because a full gauge indexes
        // stage + 1.
        gaugeBack.color = gaugeColor[stage];
        gaugeFront.color = gaugeColor[stage + 1];

        gaugeFront.fillAmount = fill;

		arrowHead.color = gaugeColor[stage+1];
		// The arrow head is visible only when the fill rose since the last call. It hides when the
		// fill holds, drops or wraps into a new stage.
		arrowHeadDirAnchor.localScale = Vector3.one * (gaugeFront.fillAmount > oldValue ?  1 : 0);

		// The arrow turns clockwise with the fill, one full turn at fill 1.
		arrowHeadAnchor.localEulerAngles = new Vector3(0, 0, -gaugeFront.fillAmount*360);
		gaugeEffect.fillAmount = fill;

        oldValue = gaugeFront.fillAmount;

		if (stage != markNumber)
			UpdateMark(stage);

		// Below one full stage the button is disabled unless turbo is running. Otherwise it is
		// enabled, and at tutorial step 1 the tutorial state machine gets "ACTIVE" on each call.
		if (stage < 1 && isUse == false)
		{
			if (powerButton.interactable)
				powerButton.interactable = false;
		}
		else
		{
			if (TutorialControl.Instance != null && TutorialControl.Instance.tutorialStep == 1)
				TutorialControl.Instance.fsm.SendEvent("ACTIVE");

			if (!powerButton.interactable)
				powerButton.interactable = true;
		}
	}

	private void UpdateMark(int markNum)
	{
		markNumber = markNum;
		if (markNum == 0)
		{
			activeMarkObj.SetActive(false);
		}
		else
		{
			// Turning the mark off and on each time the stage changes restarts whatever the object
			// does on enable.
			activeMarkObj.SetActive(false);
			activeMarkObj.SetActive(true);
			activeNumText.text = markNum.ToString();
		}
	}
	
	public void ButtonAct_PowerUse()
	{
		// A press while turbo runs turns it off and keeps the remaining gauge. Otherwise turbo
		// starts and a click sound plays.
		if (isUse && DataClass.Instance.gameData.PowerMode == 1)
		{
			DataClass.Instance.gameData.PowerMode = 0;
			
			isUse = false;
			fullGauge = false;

			chargeAnimTab.TabSelect(0);
		}
		else
		{
			isUse = true;
			fullGauge = false;

			chargeAnimTab.TabSelect(2);
			DataClass.Instance.gameData.PowerMode = 1;

			DCUtility.soundPopAtOrigin("play_bt", false);
		}

		PlayerControl.Instance.InitTwoTouchTime();
	}

	private void OnTurboEnd()
	{
		DataClass.Instance.gameData.PowerMode = 0;

		isUse = false;
		fullGauge = false;
		
		chargeAnimTab.TabSelect(0);
	}

}
