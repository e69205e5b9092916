/*
 * Fills a power gauge by one unit per second of player control, up to Powerlevel times 20. When
 * full, it resizes the bar and turns on its color animation. UpdateMark lays out power marks in a
 * row centred on centerPos.
 */
using UnityEngine;

public class PowerGaugeUI : MonoBehaviour
{
	public GameObject[] pMark;

	public RectTransform gaugeObj;
	
	public GameObject[] ptcArray;

	public Vector3 centerPos;
	
	private float maxGauge;
	private float gauge;
	private bool fullGauge; 

	void Start()
	{
	}
	
	void OnEnable()
	{
		gauge = 0;
		fullGauge = false;

		// For example, Powerlevel 2 gives a 40-unit gauge, full after 40 s of control.
		maxGauge = DataClass.Instance.userData.Powerlevel * 20;

		gaugeObj.GetComponent<DCImageColorAnim>().enabled = false;
		gaugeObj.GetComponent<UnityEngine.UI.Image>().color = Color.white;

		for (int i=0;i<ptcArray.Length;i++)
		{
			ptcArray[i].SetActive(false);
		}

		UpdateUI();
	}
	
	void Update()
	{
		// The gauge advances only while PlayerControl exists and reports control.
		if (PlayerControl.Instance == null || !PlayerControl.Instance.IsControll)
			return;

		if (fullGauge == false)
		{
			gauge += Time.deltaTime;

			UpdateUI();
			
			if (gauge >= maxGauge)
			{
				gauge = maxGauge;
				fullGauge = true;

				MaxGauge();
			}
		}
	}
	
	private void MaxGauge()
	{
		gaugeObj.sizeDelta = new Vector2(293, 22);

		gaugeObj.GetComponent<DCImageColorAnim>().enabled = true;
	}

	private void UpdateUI()
	{
	}
	
	public void UpdateMark(int markNum)
	{
		float spacing = 60;

		// Marks start half the total span left of centre. With 3 marks at 60 spacing, x offsets
		// are -60, 0 and +60. Marks past markNum are hidden but still positioned.
		Vector3 startPos = centerPos-new Vector3((markNum-1)*spacing*0.5f, 0, 0);
		for (int i=0;i<pMark.Length;i++)
		{
			pMark[i].SetActive(i<markNum);
			pMark[i].transform.localPosition = startPos;
			startPos += new Vector3(spacing, 0, 0);
		}
	}

	private bool ButtonActive()
	{
		for (int i=0;i<ptcArray.Length;i++)
		{
			if (ptcArray[i].activeSelf)
				return true;
		}

		return false;
	}

}
