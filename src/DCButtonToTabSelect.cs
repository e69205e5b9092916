/*
 * On click, selects tab selectNum on the assigned DCTab.
 */
using UnityEngine;

public class DCButtonToTabSelect : DCButtonToAction {

	public DCTab tabSelect;
	public int selectNum;

	public override void ButtonAct()
	{
		
			
		tabSelect.TabSelect(selectNum);
	
	}
}
