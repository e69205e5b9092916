/*
 * Debug panel that steps the stage index through 0 to max with wraparound in both directions. It
 * writes the index into the game data and shows it on a label.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageLevelTest : MonoBehaviour
{
	public Text con;

	private int stage;

	public int max = 21;

	private void Start()
	{
		stage = 0;
		Display();
	}

	private void Update()
	{
	}

	public void ButtonAct_Left()
	{
		if (stage > 0)
		{
			stage--;
			Display();
		}
		else
		{
			stage = max;
			Display();
		}
	}

	public void ButtonAct_Right()
	{
		if (stage < max)
		{
			stage++;
			Display();
		}
		else
		{
			stage = 0;
			Display();
		}
	}

	private void Display()
	{
		DataClass.Instance.gameData.GameStage = stage;
		// The label shows the index plus one, so with max 21 it reads 1 to 22.
		con.text = "스테이지 : " + (stage + 1);
	}
}
