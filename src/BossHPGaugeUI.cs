/*
 * Shows the boss health bar and a countdown that starts with the first HP report from
 * EnemyControl's OnBossHPChange event. While the countdown runs, Update ticks it down. At zero it
 * sets the stage result to 1 and sends "RUNAWAY" to the storyboard state machine. A boss HP of
 * zero or less halts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHPGaugeUI : MonoBehaviour
{
	public GameObject gaugeObj;

	public Transform gauge;

	public GameObject bossTimeObj;
	public Text secText;
	public Text msText;

	private float bossTime;

	private bool stopTime;

	void OnEnable()
	{
		EnemyControl.Instance.OnBossHPChange.OnAction += BossHPChange;

		gauge.localScale = Vector3.one;
		gaugeObj.SetActive(false);
		bossTimeObj.SetActive(false);
		
		// The countdown stays frozen until BossHPChange first runs and reveals the gauge.
		stopTime = true;
        bossTime = DCConst.bossTime;
	}
	
	void OnDisable()
	{
		if (EnemyControl.Instance != null)
		{
			EnemyControl.Instance.OnBossHPChange.OnAction -= BossHPChange;
		}
	}
	
	void Update()
	{
		if (!stopTime && bossTime >= 0)
		{
			bossTime -= Time.deltaTime;
			if (bossTime <= 0)
			{
				bossTime = 0.0f;

				DataClass.Instance.gameData.StageClear = 1;
				StoryboardManager.Instance.fsm.SendEvent("RUNAWAY");

				stopTime = true;
			}

			// Whole seconds are shown modulo 60 and hundredths separately, so 12.5 s reads "12:"
			// and "50".
			secText.text = string.Format("{0}:", (int)bossTime%60);
			msText.text = string.Format("{0:00}", (int)(bossTime*100)%100);
		}
	}

	private void BossHPChange(int max, int hp)
	{
		if (gaugeObj.activeSelf == false)
		{
			gaugeObj.SetActive(true);
			bossTimeObj.SetActive(true);
            bossTime = DCConst.bossTime;
			stopTime = false;
		}
		
		float ratio = 0;
		if (max > 0)
			ratio = (float)hp/max;
		
		gauge.localScale = new Vector3(ratio, 1, 1);

		if (hp <= 0)
			stopTime = true;
	}

	public void BossTimeZero()
	{
		bossTime = 0;
	}
}
