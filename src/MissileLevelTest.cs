/*
 * Lets a debug UI step the secondary weapon level of the current aircraft between 0 and 6. Each
 * change is written into the stored plane data and shown in a label. A subscription to user data
 * changes reloads the level when the last ship changes, and it is removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Umbrella.Data.STR;


public class MissileLevelTest : MonoBehaviour {
	public Text con;
	private int type;
	private int level;
	void Start () {
		type = DataClass.Instance.userData.Lastship;
		level = DataClass.Instance.userData.buyPlaneData[type].Secondlyweaponlv;
		Display ();
		
		DataClass.Instance.userData.OnPlayerChange.OnAction += PlanesTypeChange;
	}

	void OnDestroy () {
		// The null check avoids touching user data once the data singleton no longer exists.
		if (DataClass.Instance != null)
			DataClass.Instance.userData.OnPlayerChange.OnAction -= PlanesTypeChange;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ButtonAct_Left()
	{
		if (level >0)
		{
			level--;
			DataClass.Instance.userData.buyPlaneData[type].Secondlyweaponlv = level;
			Display();
		}
	}
	
	public void ButtonAct_Right()
	{
		// At 6 a press does nothing, just as a left press does at 0.
		if (level < 6)
		{
			level++;
			DataClass.Instance.userData.buyPlaneData[type].Secondlyweaponlv = level;
			Display();
		}
	}
	
	void Display()
	{
		con.text = "미사일레벨 : " + level;
	}
	
	void PlanesTypeChange(string id, int value)
	{
		// Switching aircraft shows the new plane's stored level.
		if(id.Equals("lastship"))
		{
			type = value;
			level = DataClass.Instance.userData.buyPlaneData[type].Secondlyweaponlv;
			Display ();
		}
	}
}
