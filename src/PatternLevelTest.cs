/*
 * Debug panel that steps a pattern level left and right with wraparound. Each step writes the
 * level into the game data, shows it on a label and sends PATTERNCHANGE to the GameControl state
 * machine.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatternLevelTest : MonoBehaviour
{
	public Text con;

	private int pattern;

	public int maxPattern;

	private void Start()
	{
		pattern = 0;
		Display();
		// Overwrites any Inspector value, so the level ranges over 0 to the dictionary count
		// inclusive. It is set after the first Display, which only shows level 0.
		maxPattern = PatternData.dict.Count;
	}

	private void Update()
	{
	}

	public void ButtonAct_Left()
	{
		if (pattern > 0)
		{
			pattern--;
			Display();
		}
		else
		{
			// Going left from 0 wraps to maxPattern. Going right from maxPattern wraps back to 0.
			pattern = maxPattern;
			Display();
		}
	}

	public void ButtonAct_Right()
	{
		if (pattern < maxPattern)
		{
			pattern++;
			Display();
		}
		else
		{
			pattern = 0;
			Display();
		}
	}

	private void Display()
	{
		DataClass.Instance.gameData.GamePattern = pattern;
		con.text = "패턴레벨 : " + pattern;
		GameControl.Instance.fsm.SendEvent("PATTERNCHANGE");
	}
}
