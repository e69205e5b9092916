/*
 * A DCTab variant that shows the selected tab's object and hides the others through SetActive.
 */
using UnityEngine;

public class DCTabSelect : DCTab
{
	public GameObject[] tabs; 

	public override int GetTabLength ()
	{
		tabLength = tabs.Length;
		return tabLength;
	}
	
	public override void ActivateEntity (int num)
	{
		tabs [num].SetActive (true);
	}
	
	public override void DeactivateEntity (int num)
	{
		tabs [num].SetActive (false);
	}

	public override GameObject GetCurrentTabObject ()
	{
		// A negative currentTabs means none is selected.
		if (currentTabs < 0) {
			return null;
		} else {
			return tabs [currentTabs];
		}
	}
}
