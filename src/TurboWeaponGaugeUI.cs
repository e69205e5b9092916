/*
 * Bar-shaped turbo gauge. It charges at Powerlevel units per second up to Powerlevel times 20
 * while the player has control, and drains at the same rate while turbo is in use. The value
 * counts in stages of 20 that pick gaugeSprite entries and the active mark, and the bar width
 * shows progress within the stage. The button toggles gameData.PowerMode and the line object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurboWeaponGaugeUI : MonoBehaviour
{
	public Image gaugeBack;
	public Image gaugeFront;
	public Sprite[] gaugeSprite;
	public DCTabSelect turboButtonTab;

	private Button powerButton;

	public bool isUse;
	public GameObject lineObj;

	public GameObject activeMarkObj;
	public Text activeNumText;
	public DCTab chargeAnimTab;

	private float maxGauge;
	private float gauge;
	private bool fullGauge;

	private float upSpeed;
	private float downSpeed;
	private int markNumber;

	private RectTransform gaugeBackRect;
	private RectTransform gaugeFrontRect;

	void Awake()
	{
		gaugeBackRect = gaugeBack.transform as RectTransform;
		gaugeFrontRect = gaugeFront.transform as RectTransform;
	}

	void OnEnable()
	{
		DataClass.Instance.gameData.PowerMode = 0;

		gauge = 0;
		fullGauge = false;
		upSpeed = DataClass.Instance.userData.Powerlevel;
		maxGauge = DataClass.Instance.userData.Powerlevel * 20;

		downSpeed = 2;

		turboButtonTab.TabSelect(SettingData.Instance.controlSideType);
		// The power button is looked up under the tab for the current control side, so it follows
		// the side set in SettingData.
		powerButton = turboButtonTab.GetCurrentTabObject().transform.Find("Image-btn-p").GetComponent<Button>();

		lineObj.SetActive(true);

		chargeAnimTab.TabSelect(0);

		UpdateMark(0);
		UpdateMarkAndGauge();
	}

	void Update()
	{
		if (PlayerControl.Instance == null || !PlayerControl.Instance.IsControll)
			return;

		if (isUse)
		{
			gauge -= Time.deltaTime * upSpeed;
			if (gauge <= 0)
			{
				DataClass.Instance.gameData.PowerMode = 0;

				gauge = 0;
				isUse = false;
				fullGauge = false;
				
				lineObj.SetActive(true);
				// When the gauge runs dry, the line reappears with its scale animation re-enabled.
				lineObj.GetComponent<DCLocalScaleAnim>().enabled = true;
				chargeAnimTab.TabSelect(0);
			}
			UpdateMarkAndGauge();
		}
		else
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

	private void UpdateMarkAndGauge()
	{
		// For example, a gauge of 30 gives stage 1, back sprite 1, front sprite 2 and a front
		// width of 146.5 of 293. gaugeSprite therefore needs at least stage plus two entries.
		float width = 293f * (gauge%20f) / 20f;
		int stage = (int)gauge/20;

		gaugeBack.sprite = gaugeSprite[stage];
		gaugeFront.sprite = gaugeSprite[stage+1];
		
		gaugeFrontRect.sizeDelta = new Vector2(width, 16);

		if (stage != markNumber)
			UpdateMark(stage);
		
		Debug.Log(stage+"< 1 ||"+isUse);
		// The button is interactive only once a full stage is stored and turbo is not running.
		if (stage < 1 || isUse)
		{
			if (powerButton.interactable)
				powerButton.interactable = false;
		}
		else
		{
			Debug.Log("powerButton.interactable:"+powerButton.interactable);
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
			activeMarkObj.SetActive(false);
			activeMarkObj.SetActive(true);
			activeNumText.text = markNum.ToString();
		}
	}
	
	public void ButtonAct_PowerUse()
	{
		if (isUse && DataClass.Instance.gameData.PowerMode == 1)
		{
			isUse = false;
			// Turning turbo off keeps the remaining gauge and marks it full, so charging stays
			// paused until the next use.
			fullGauge = true;
			lineObj.SetActive(true);
			chargeAnimTab.TabSelect(1);

			DataClass.Instance.gameData.PowerMode = 0;
		}
		else
		{
			isUse = true;
			fullGauge = false;
			lineObj.SetActive(false);

			chargeAnimTab.TabSelect(2);
			DataClass.Instance.gameData.PowerMode = 1;		
		}
	}
}
