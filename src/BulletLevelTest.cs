/*
 * Lets a debug UI step the primary weapon level of the selected aircraft up and down. Each change
 * is written straight into that plane's stored data and shown in a text label. A subscription to
 * user data changes reloads the level whenever the last ship changes, and it is removed on
 * destroy.
 */
using UnityEngine;
using UnityEngine.UI;


public class BulletLevelTest : MonoBehaviour {
	public Text con;
	private int type;
	private int level;

	void Start () {
		type = DataClass.Instance.userData.Lastship;
		level = DataClass.Instance.userData.buyPlaneData[type].Primaryweaponlv;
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
			DataClass.Instance.userData.buyPlaneData[ type].Primaryweaponlv = level;
			Display();
		}
	}

	public void ButtonAct_Right()
	{
		// Levels are clamped to 0..8, so a press at either end does nothing.
		if (level < 8)
		{
			level++;
			DataClass.Instance.userData.buyPlaneData[ type].Primaryweaponlv = level;
			Display();
		}
	}

	void Display()
	{
		con.text = "총알레벨 : " + level;
	}

	void PlanesTypeChange(string id, int value)
	{
		// Switching aircraft shows the new plane's stored level.
		if (id.Equals ("lastship")) {
			type = value;
			level = DataClass.Instance.userData.buyPlaneData[type].Primaryweaponlv;
			Display ();
		}
	}
}
