/*
 * Level-up toast that picks its name and image tabs by type and plays levelUp when popped.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgTownLvUp : MonoBehaviour
{
	public DCTab nameTab;
	public DCTab imageTab;
	public Text levelupText;
	
	
	public void PopSound()
	{
		DCUtility.soundPopAtOrigin("levelUp", false);
	}

	//초기화 
	public void Init(int type, int level)
	{
		nameTab.TabSelect(type);
		imageTab.TabSelect(type);
		
		// Shown one higher, so level 2 reads Lv3.
		levelupText.text = string.Format("Lv{0}", level + 1);
	}
}
