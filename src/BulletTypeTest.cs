/*
 * Cycles the selected aircraft type through 0..5 with wraparound, stores it as the last ship and
 * shows it in a label. Every change also sends "GAMEOVER" to the game control state machine.
 */
using UnityEngine;
using UnityEngine.UI;


public class BulletTypeTest : MonoBehaviour {
	public Text con;
	private int amount;

	void Start () {
		amount = DataClass.Instance.userData.Lastship;
		Display ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ButtonAct_Left()
	{
		if (amount >0)
		{
			amount--;
            
            SettingPlanes(amount);
            
        }
		else
		{
            // Stepping left from 0 wraps to 5; ButtonAct_Right wraps 5 back to 0.
            amount = 5;
            SettingPlanes(amount);
        }
	}

	public void ButtonAct_Right()
	{
		if (amount < 5)
		{
			amount++;
            SettingPlanes(amount);
		}
		else
		{
            amount = 0;
            SettingPlanes(amount);
        }
	}

    void SettingPlanes(int type)
    {
        DataClass.Instance.userData.Lastship = amount;
        Display();

        // Sent on every selection, including both wrap cases.
        GameControl.Instance.fsm.SendEvent("GAMEOVER");
    }

    void Display()
	{
		con.text = "비행기 타입 : " + amount;
	}
}
