using UnityEngine;

/// <summary>
/// The state of the stage being played. InitStage starts a run from the user's saved shields and
/// resurrections; the run's score, coins and kills are added to the user data by GameResultUI.
/// </summary>
[System.Serializable]
public class GameData {
	public DCGameMode gameMode;

	public int GamePattern;
	public int GamePatternOrder;
	/// <summary>0 playing, 1 the boss ran away, 2 cleared.</summary>
	public int StageClear;
	public int PowerMode;
	/// <summary>Seconds.</summary>
	public int PlayTime;
	public int PlayCount;
	public bool PlaneHit;
	public int GetDestroy;

	public DCAction<int> OnGameStageChange;
	public DCAction<int> OnShieldChange;
	public DCAction<int> OnResurrectionChange;
	public DCAction<int> OnGetCoinChange;
	public DCAction<float> OnGetScoreChange;

	int gameStage;
	int shield;
	int resurrection;
	int getCoin;
	float getScore;

	public int GameStage {
		get { return gameStage; }
		set { gameStage = value; OnGameStageChange.doAction(value); }
	}

	public int Shield {
		get { return shield; }
		set { shield = value; OnShieldChange.doAction(value); }
	}

	public int Resurrection {
		get { return resurrection; }
		set { resurrection = value; OnResurrectionChange.doAction(value); }
	}

	public int GetCoin {
		get { return getCoin; }
		set { getCoin = value; OnGetCoinChange.doAction(value); }
	}

	public float GetScore {
		get { return getScore; }
		set { getScore = value; OnGetScoreChange.doAction(value); }
	}

	public void InitStage() {
		GamePattern = 0;
		GamePatternOrder = 0;
		StageClear = 0;
		PowerMode = 0;
		PlayTime = 0;
		PlaneHit = false;
		GetDestroy = 0;
		GetScore = 0;
		GetCoin = 0;
		Shield = DataClass.Instance.userData.Shield;
		Resurrection = DataClass.Instance.userData.Resurrection;
	}

	/// <summary>
	/// An enemy was destroyed: counts it, scores it and drops its coins ("BOSS" end boss, "MBOSS"
	/// mid boss, anything else a normal enemy). The coins count when CoinAnim collects them.
	/// </summary>
	public void EnemyExplode(string type, Vector3 pos) {
		int score, coin;
		switch (type) {
		case "BOSS": score = 3000; coin = 200; break;
		case "MBOSS": score = 500; coin = 50; break;
		default: score = 10; coin = 1; break;
		}
		GetDestroy++;
		GetScore += score;
		if (PlayerControl.Instance != null)
			PlayerControl.Instance.CoinDrop(coin, pos);
	}
}
