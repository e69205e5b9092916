/*
 * Shows in-game shield, resurrection, score, coin and play-time values. Enabling subscribes to
 * four gameData change events and fills every text from the current data. Disabling unsubscribes
 * while DataClass still exists. Update writes the whole seconds elapsed since enabling into
 * gameData.PlayTime about once a second and shows them as minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyUI : MonoBehaviour
{
	public Text shieldText;
	public Text resurrectionText;

	public Text playTimeText;
	public Text scoreText;
	public Text coinText;

	private float startTime;
	private float nextTimeUpdate;

	void OnEnable()
	{
		DataClass.Instance.gameData.OnShieldChange.OnAction += ShieldChange;
        DataClass.Instance.gameData.OnResurrectionChange.OnAction += ResurrectionChange;
		DataClass.Instance.gameData.OnGetScoreChange.OnAction += CurrentScore;
		DataClass.Instance.gameData.OnGetCoinChange.OnAction += GetCoin;

		startTime = Time.time;
		// The first Update after enabling refreshes play time at once. Later refreshes step the
		// deadline by exactly one second, so they keep the original schedule instead of drifting
		// with frame time.
		nextTimeUpdate = Time.time;

		UpdateUI();
	}
	
	void OnDisable()
	{
		if (DataClass.Instance != null)
		{
			DataClass.Instance.gameData.OnShieldChange.OnAction -= ShieldChange;
			DataClass.Instance.gameData.OnResurrectionChange.OnAction -= ResurrectionChange;
			DataClass.Instance.gameData.OnGetScoreChange.OnAction -= CurrentScore;
			DataClass.Instance.gameData.OnGetCoinChange.OnAction -= GetCoin;
		}
	}
	
	void Update()
	{
		if (Time.time > nextTimeUpdate)
		{
			nextTimeUpdate+=1.0f;
			DataClass.Instance.gameData.PlayTime = (int)(Time.time-startTime);
			// For example, a PlayTime of 125 shows "2:05".
			playTimeText.text = string.Format("{0}:{1:00}", DataClass.Instance.gameData.PlayTime / 60, DataClass.Instance.gameData.PlayTime % 60);
		}
	}

	private void UpdateUI ()
	{
		GameData gameData = DataClass.Instance.gameData;

		shieldText.text = string.Format("{0}", gameData.Shield);
		resurrectionText.text = string.Format("{0}", gameData.Resurrection);
		scoreText.text = string.Format("{0}", gameData.GetScore);
		coinText.text = string.Format("{0}", gameData.GetCoin);
	}
	
	void ShieldChange(int cnt)
	{
		shieldText.text = string.Format("{0}", cnt);
	}
	
	void ResurrectionChange(int cnt)
	{
        resurrectionText.text = string.Format("{0}", cnt);
	}
	
	void CurrentScore(float score)
	{
		// The score arrives as a float and is shown rounded to a whole number.
		scoreText.text = string.Format("{0:0}", score);
	}
	
	void GetCoin(int coin)
	{
		coinText.text = string.Format("{0}", coin);
	}

	private void BackEvent()
	{
		GameObjectProvider.Instance.StartupObject("dlg-inGameExit");
	}
}
