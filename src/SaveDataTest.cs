/*
 * Immediate-mode debug panel over SaveDataManager. Its buttons load saved data, save sample data,
 * or dump the player, config, stage and plane dictionaries into an editable text area. The area
 * fills the full width below the buttons.
 */
using UnityEngine;

public class SaveDataTest : MonoBehaviour
{
	private Rect rect;

	public string stringToEdit = "Hello World\nI've got 2 lines...";

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		GUI.skin.textArea.fontSize = 30;
		rect.x = 20f;
		// With a 1080-pixel-high screen the first button is at y 108 and 72 high, so each next
		// button is 82 pixels lower.
		rect.y = Screen.height / 10;
		rect.width = Screen.width * 0.3f;
		rect.height = Screen.height * 0.1f * 2f / 3f;
		if (GUI.Button(rect, "Load"))
		{
			SaveDataManager.Instance.LoadData();
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "Save"))
		{
			// Writes the manager's sample data, not values typed into the text area.
			SaveDataManager.Instance.SaveFakeData();
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "player"))
		{
			// Reads each named player key in a fixed order and joins them as key:value pairs
			// separated by semicolons.
			stringToEdit = "new:" + SaveDataManager.Instance.GetPlayerDic("new") + ";  difficulty:" + SaveDataManager.Instance.GetPlayerDic("difficulty") + ";  score:" + SaveDataManager.Instance.GetPlayerDic("score") + ";  planeno:" + SaveDataManager.Instance.GetPlayerDic("planeno") + ";  life:" + SaveDataManager.Instance.GetPlayerDic("life") + ";  maxlife:" + SaveDataManager.Instance.GetPlayerDic("maxlife") + ";  attack:" + SaveDataManager.Instance.GetPlayerDic("attack") + ";  nattack:" + SaveDataManager.Instance.GetPlayerDic("nattack") + ";  icshield:" + SaveDataManager.Instance.GetPlayerDic("icshield") + ";  ichp:" + SaveDataManager.Instance.GetPlayerDic("ichp") + ";  icattack:" + SaveDataManager.Instance.GetPlayerDic("icattack") + ";  icsapower:" + SaveDataManager.Instance.GetPlayerDic("icsapower") + ";  icsarecovery:" + SaveDataManager.Instance.GetPlayerDic("icsarecovery") + ";  icshieldrecovery:" + SaveDataManager.Instance.GetPlayerDic("icshieldrecovery") + ";  icallstage:" + SaveDataManager.Instance.GetPlayerDic("icallstage") + ";  laststage:" + SaveDataManager.Instance.GetPlayerDic("laststage") + ";  lastship:" + SaveDataManager.Instance.GetPlayerDic("lastship") + ";  powerlevel:" + SaveDataManager.Instance.GetPlayerDic("powerlevel") + ";  shield:" + SaveDataManager.Instance.GetPlayerDic("shield") + ";  resurrection:" + SaveDataManager.Instance.GetPlayerDic("resurrection");
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "conf"))
		{
			stringToEdit = "vibration:" + SaveDataManager.Instance.GetConfDic("vibration") + ";  ncontrol:" + SaveDataManager.Instance.GetConfDic("ncontrol") + ";  coin:" + SaveDataManager.Instance.GetConfDic("coin") + ";  wing:" + SaveDataManager.Instance.GetConfDic("wing") + ";  hardmode:" + SaveDataManager.Instance.GetConfDic("hardmode") + ";  sprofile:" + SaveDataManager.Instance.GetConfDic("sprofile") + ";  quality:" + SaveDataManager.Instance.GetConfDic("quality") + ";  first:" + SaveDataManager.Instance.GetConfDic("first") + ";  banner:" + SaveDataManager.Instance.GetConfDic("banner") + ";  firstCoin:" + SaveDataManager.Instance.GetConfDic("firstCoin") + ";  TodayAd:" + SaveDataManager.Instance.GetConfDic("TodayAd") + ";  sound:" + SaveDataManager.Instance.GetConfDic("sound") + ";  effect:" + SaveDataManager.Instance.GetConfDic("effect");
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "stage"))
		{
			stringToEdit = string.Empty;
			// Dumps the on and play values for stages 0 to 32.
			for (int i = 0; i < 33; i++)
			{
				stringToEdit += "on_" + i + ":" + SaveDataManager.Instance.GetStageDic(i, "on") + ";  play_" + i + ":" + SaveDataManager.Instance.GetStageDic(i, "play") + "; ";
			}
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "plane"))
		{
			stringToEdit = string.Empty;
			// Dumps the plane flag and both weapon levels for plane slots 0 to 6.
			for (int j = 0; j < 7; j++)
			{
				stringToEdit += "plane_" + j + ":" + SaveDataManager.Instance.GetBuyplaneDic(j, "plane") + ";  primaryweaponlv_" + j + ":" + SaveDataManager.Instance.GetBuyplaneDic(j, "primaryweaponlv") + ";  secondlyweaponlv_" + j + ":" + SaveDataManager.Instance.GetBuyplaneDic(j, "secondlyweaponlv") + "; ";
			}
		}
		rect.y += rect.height + 10f;
		// Widens the last rect to the full screen width and half its height. It is reset at the
		// start of the next OnGUI call.
		rect.width = Screen.width;
		rect.height = Screen.height / 2;
		// The text area is given a maximum length of 1000. Its returned text is stored back so
		// edits persist between frames.
		stringToEdit = GUI.TextArea(rect, stringToEdit, 1000);
	}
}
