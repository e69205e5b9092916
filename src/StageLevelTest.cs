using UnityEngine;
using UnityEngine.UI;

public class StageLevelTest : MonoBehaviour
{
	public Text con;

	private int amount;

	public int max = 21;

	private void Start()
	{
		amount = 0;
		Display();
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
			amount = max;
			Display();
		}
	}

	public void ButtonAct_Right()
	{
		if (amount < max)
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
		DataClass.Instance.gameData.GameStage = amount;
		con.text = "스테이지 : " + (amount + 1);
	}
}
