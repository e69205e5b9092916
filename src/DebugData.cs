/*
 * Debug panel that shows the stage clear count every frame. Its buttons force outcomes: destroying
 * the player, the boss or both, zeroing the boss timer, or jumping to the stage's last pattern
 * before destroying the boss.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugData : MonoBehaviour {
	public Text MainPM;    
    public Text SubPM;    

    public BossHPGaugeUI bhpUI;



		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
		UpdateUI ();
		
		}


	void UpdateUI()
	{
		MainPM.text = "StageClear : " + DataClass.Instance.gameData.StageClear;

        
	}	

    public void ButtonAct_Destroy()
    {
        PlayerControl.Instance.PlayerDestruction();
        EnemyControl.Instance.BossDestruction();
    }

    public void ButtonAct_Destroy1()
    {
        EnemyControl.Instance.BossDestruction();
    }

    public void ButtonAct_Destroy2()
    {
        PlayerControl.Instance.PlayerDestruction();
        bhpUI.BossTimeZero();
    }

    
    public void ButtonAct_Destroy3()
    {
        GameData gameData = DataClass.Instance.gameData;
        // Sets the index to the last entry of the current stage's pattern order, for example 4 for
        // five patterns.
        gameData.GamePatternOrder = AppData.Instance.stageData[gameData.GameStage].patternOrder.Length - 1;
        EnemyControl.Instance.BossDestruction();
    }


}
