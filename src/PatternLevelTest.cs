using UnityEngine;
using UnityEngine.UI;

public class PatternLevelTest : MonoBehaviour
{
	public Text con;

	private int amount;

	public int maxPattern;

	private void Start()
	{
		amount = 0;
		Display();
		maxPattern = PatternData.dict.Count;
	}

	private void Update()
	{
	}

	public void ButtonAct_Left()
	{
		if (amount > 0)
		{
			amount--;
			Display();
		}
		else
		{
			amount = maxPattern;
			Display();
		}
	}

	public void ButtonAct_Right()
	{
		if (amount < maxPattern)
		{
			amount++;
			Display();
		}
		else
		{
			amount = 0;
			Display();
		}
	}

	private void Display()
	{
		DataClass.Instance.gameData.GamePattern = amount;
		con.text = "패턴레벨 : " + amount;
		GameControl.Instance.fsm.SendEvent("PATTERNCHANGE");
	}
}
