/*
 * Result screen. On enable it puts the game state machine into its result state, zeroes the total
 * counters and computes the session's rewards. UpdateUI derives the score, bonus coins and flowers
 * from the game data and adds them to the user's totals. On a clear it also unlocks the next stage
 * and updates that stage's records, then saves and reports the cumulative score. OrderScore
 * animates the totals one after another and only then sets isNext, which both exit actions require
 * before leaving.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameResultUI : MonoBehaviour {

	public DCTabSelect titleSelect;

	public Text playTimeText;
	public Text destroyText;
	public Text scoreText;
	public Text coinText;
	public Text bonusText;

	public DCNumberCounting totalScoreText;
	public DCNumberCounting totalCoinText;

	/// <summary>
	/// Stays false until the count-up coroutine finishes, so the exit buttons are blocked in the
	/// meantime.
	/// </summary>
	bool isNext;

	public	GameObject	flowerObj;
	public	Text		flowerText;

	void OnEnable()
	{
		isNext = false;

		GameControl.Instance.fsm.SendEvent("RESULT");

		if( totalScoreText != null)
			totalScoreText.ImmediatlyVal = 0;

		if( totalCoinText != null)
			totalCoinText.ImmediatlyVal = 0;

		flowerObj.SetActive(false);

		UpdateUI();
		DCUtility.soundPopAtOrigin("result_pop", false);
	}

	void UpdateUI()
	{
		GameData gameData = DataClass.Instance.gameData;
		UserData userData = DataClass.Instance.userData;

		titleSelect.TabSelect(gameData.StageClear==0?0:1);

		//playTimeText
		int playHour = 0;
		int playMin = 0;
		int playSec = 0;

		// Under one hour the time shows as m:ss, e.g. 125 s gives 2:05. Otherwise it shows as
		// h:mm:ss, e.g. 3725 s gives 1:02:05. playHour stays 0 in the short branch.
		if(gameData.PlayTime < 3600)
		{
			playMin = gameData.PlayTime / 60;
			playSec = gameData.PlayTime % 60;
			playTimeText.text = string.Format("{0}:{1:00}", playMin, playSec);
		}
		else
		{
			playHour = gameData.PlayTime / 3600;
			playMin = (gameData.PlayTime % 3600) / 60;
			playSec = (gameData.PlayTime % 3600) % 60;
			playTimeText.text = string.Format("{0}:{1:00}:{2:00}", playHour, playMin, playSec);
		}

		//destroyText
		destroyText.text = gameData.GetDestroy.ToString();

		//scoreText
		int chapterScore = DCConst.GetChepterHP(gameData.GameStage/11 + 1);
		int gameStageScore = (gameData.GameStage%11)*10;

		// A clear adds 30000 divided by the play time in seconds, e.g. 100 s adds 300, so PlayTime
		// must be above zero whenever StageClear is nonzero.
		int getScoreLocal = (int)gameData.GetScore + chapterScore + gameStageScore + (gameData.StageClear==0?0:(30000/gameData.PlayTime));
		scoreText.text = "+" + getScoreLocal;

		//coinText
		coinText.text = "+" + gameData.GetCoin;

		//bonusText
		int bonusFlower = gameData.StageClear+(gameData.StageClear==2?(gameData.PlaneHit?0:1):0);
		// Bonus coins multiply the stage position score by the flower count and add the chapter
		// score. Without a clear there is no bonus.
		int getBonusCoin = gameData.StageClear==0?0:(gameStageScore*bonusFlower + chapterScore);
		bonusText.text = "+" + getBonusCoin;

		//previous
		long beforeScore = userData.score;
		int beforeCoin = userData.Coin;

		//reward
		long totalScore = beforeScore + getScoreLocal;
		int totalCoin = beforeCoin + gameData.GetCoin + getBonusCoin;

		userData.score = totalScore;
		userData.Coin = totalCoin;

		//stage update
		if(gameData.StageClear >0)
		{
			// Stage 43 has no successor, so only earlier stages unlock the next one.
			if(gameData.GameStage < 43)
			{
				userData.stageData[gameData.GameStage+1].On = 1;
				userData.Laststage = gameData.GameStage + 1;
			}

			// A stored time of 0 means no record yet, so the first clear always writes its time.
			int recordPlayTime = userData.stageData[gameData.GameStage].hour*3600 + userData.stageData[gameData.GameStage].minute*60 + userData.stageData[gameData.GameStage].second;

			if(recordPlayTime > gameData.PlayTime || recordPlayTime == 0)
			{
				userData.stageData[gameData.GameStage].hour = playHour;
				userData.stageData[gameData.GameStage].minute = playMin;
				userData.stageData[gameData.GameStage].second = playSec;
			}
			
			int recordScore = userData.stageData[gameData.GameStage].score;
			if(recordScore < getScoreLocal)
			{
				userData.stageData[gameData.GameStage].score = getScoreLocal;
			}

			if(gameData.GameStage == 10)
				AchievementHandler.Instance.DoAchievementUnlock("YOUR_ACHIEVEMENT_ID_1");

			if(gameData.GameStage == 21)
				AchievementHandler.Instance.DoAchievementUnlock("YOUR_ACHIEVEMENT_ID_2");

			// Keeps the best flower count earned on this stage.
			if(userData.stageData[gameData.GameStage].play < bonusFlower)
			{
				userData.stageData[gameData.GameStage].play = bonusFlower;
			}

			userData.Wing += bonusFlower;
		}

		// The totals passed in are already updated, so the animation counts up to the saved
		// values.
		StartCoroutine(OrderScore(totalScore, totalCoin, bonusFlower));

		SaveDataManager.Instance.SaveUserData();
		SettingData.Instance.TotalPlayTime += gameData.PlayTime;

		// The leaderboard receives the cumulative score, not this game's score.
		if(Social.localUser.authenticated)
		{
			Social.ReportScore(totalScore, "YOUR_LEADERBOARD_ID", delegate(bool success) {
			});
		} 
	}

	IEnumerator OrderScore(long score, int coin, int flower)
	{
		yield return new WaitForSeconds(0.3f);

		// Values of 10 or less are set at once, without the counting sound or its one-second wait.
		if(score > 10)
		{
			DCUtility.soundPopAtOrigin("result_count", false);
			if( totalScoreText != null)
				totalScoreText.Val = score;
			yield return new WaitForSeconds(1.0f);
		}
		else
		{
			if( totalScoreText != null)
				totalScoreText.ImmediatlyVal = score;
		}

		if(coin > 10)
		{
			DCUtility.soundPopAtOrigin("result_count", false);
			if( totalCoinText != null)
				totalCoinText.Val = coin;
			yield return new WaitForSeconds(1.0f);
		}
		else
		{
			if( totalCoinText != null)
				totalCoinText.ImmediatlyVal = coin;
		}

		if(flower > 0)
		{
			flowerObj.SetActive(true);
			flowerText.text = "+" + flower;
			yield return new WaitForSeconds(0.5f);
		}


		isNext = true;
	}

	/// <summary>
	/// Input is ignored until OrderScore has finished.
	/// </summary>
	public void BackEvent()
	{
		if(isNext)
		{
			Debug.Log("BackEvent");
			GameControl.Instance.fsm.SendEvent("EXITGAME");
		}
	}

	public void ButtonAct_gotoMain()
	{
		if(isNext)
		{
			GameControl.Instance.fsm.SendEvent("EXITGAME");
		}
	}
}
