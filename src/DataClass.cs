/*
 * Singleton holding the user and game data, plus helpers that the game flow calls to derive values
 * from them and to trigger saving, dialogs and the tutorial. Only the first instance created after
 * StartFlag is set becomes Instance; any other destroys its GameObject. Several helpers reach
 * other singletons (SaveDataManager, EnemyControl, SettingData, PrefabProvider), so those must
 * exist when called.
 */
using UnityEngine;

public class DataClass : MonoBehaviour {
	public static DataClass Instance;
	public Font unicodeFont;


	public UserData userData;
	public GameData gameData;


	void Awake() {
        if (Instance != null || StartFlag.isStart == false) { // 한번만 실행되도록 함...
			DestroyObject(gameObject);
			return;
        }
		Instance = this;
	}

	void OnEnable()	{
	}
	
	public void SaveUserData() {
        userData.version = 0;
		DCFileManager.writeCacheFile("userData");
	}

	public void DataInit() {
        Debug.Log("DataInit");
		// Replaces the user data with a fresh, initialised instance and rebuilds the plane list.
		userData = new UserData();
        userData.InitData();
		PlaneData.MakeList();
	}


	/// <summary>
	/// 각 비행기별 회피율.
	/// </summary>
	/// <param name="planeNum">Plane number.</param>
	public float GetDodgeProbablity(int planeNum) {
		// The plane's base dodge is scaled by one plus the user's dodge bonus, then divided by
		// 100.
		return PlaneData.list[planeNum].dodge * (1 + userData.GetDodgeBonus()) / 100;
	}
    public bool CheckResurrection() {
        // A spare life is spent from both the run and the saved user data, the hit flag is set and
        // the user data saved; with none left, StageClear is reset to 0 and false is returned.
        if (gameData.Resurrection > 0) {
            gameData.Resurrection--;
            userData.Resurrection--;
            gameData.PlaneHit = true;
            SaveDataManager.Instance.SaveUserData();
            return true;
        } else {
            gameData.StageClear = 0;
            return false;
        }
    }
    /// <summary>
    /// 보스가 화면에 들어왔는지 체크
    /// </summary>
    public bool CheckBoss() {
        return EnemyControl.Instance.CheckBoss();
    }
    public bool CheckEnemy() {
        return EnemyControl.Instance.CheckEnemy();
    }
    public int CheckTimeAndEnemy() {
        Debug.Log("DataClass.Instance.gameData.StageClear:" + DataClass.Instance.gameData.StageClear);
        // Stage clear wins over the boss check: 2 when cleared, 1 while a boss is in view, else 0.
        if (DataClass.Instance.gameData.StageClear == 1) {
            return 2;
        }
        if (CheckBoss()) {
            return 1;
        }

        return 0;
    }
	public void CheckReview() {
		// At stages 1, 6, 12 and 17 the popup opens once each; the flag is set before opening, so
		// a later visit to that stage does not ask again.
		if (gameData.GameStage == 1 && SettingData.Instance.ReviewFirst == 0) {
			SettingData.Instance.ReviewFirst = 1;
            OpenReviewPop();
		}
		if (gameData.GameStage == 6 && SettingData.Instance.ReviewSecond == 0) {
			SettingData.Instance.ReviewSecond = 1;
            OpenReviewPop();
		}
		if (gameData.GameStage == 12 && SettingData.Instance.ReviewThird == 0) {
			SettingData.Instance.ReviewThird = 1;
            OpenReviewPop();
		}
		if (gameData.GameStage == 17 && SettingData.Instance.ReviewFourth == 0) {
			SettingData.Instance.ReviewFourth = 1;
            OpenReviewPop();
		}
	}
    private void OpenReviewPop() {
        Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg-review", null, "UIAnchorOver").GetComponent<Dialogue>();
        dlg.Init(string.Empty, null, Localization.Get("review01"), Localization.Get("yes"), Localization.Get("no"),
                 (int num) => {
                    // Button 0 opens the like follow-up, button 1 the unlike one; other results do
                    // nothing.
                    if (num == 0) {
                        PrefabProvider.Instance.InstancePrefab("dlgReviewLike", Vector3.zero, Quaternion.identity, null, "UIAnchorOver");
                    } else if (num == 1) {
                        PrefabProvider.Instance.InstancePrefab("dlgReviewUnlike", Vector3.zero, Quaternion.identity, null, "UIAnchorOver");
                    }
                }, false, "pop_yes", "pop_no");
    }
	public void CheckTutorial() {
		// First-time players on stage 0, or any tutorial-mode run, start the tutorial controller;
		// a first-time player already past stage 0 is marked step 1 instead, skipping it.
		if ((SettingData.Instance.tutorialStep == 0 && gameData.GameStage == 0) ||
        	gameData.gameMode == DCGameMode.Tutorial) {
			GameObjectProvider.Instance.StartupObject("tutorialControl", null);
        } else if (SettingData.Instance.tutorialStep == 0 && gameData.GameStage > 0) {
            SettingData.Instance.tutorialStep = 1;
        }
    }
    public void GameDataInit() {
		gameData.InitStage();
	}
    public int GetStagePart() {
        // Stages up to 10 are part 0; stage 11 and above are part 1.
        if (gameData.GameStage < 11) {
            return 0;
        } else {
            return 1;
        }
    }
    /// <summary>
	/// 광고 rate 개별 배포용으로 튜토리얼 끝일때는 광고 노출 안시킴
	/// </summary>
	/// <returns>The tutorial end.</returns>
    public int CheckTutorialEnd() {
        if (Instance.gameData.gameMode == DCGameMode.Tutorial) {
			return 0;
        }
        return 1;
    }
	public void AddPlayCount() {
		gameData.PlayCount ++;
	}
	public int CheckFreePlay() {
        int lastShip = Instance.userData.Lastship;
        int planeBuy = Instance.userData.buyPlaneData [lastShip].Plane;
        Debug.Log("---------> planeBuy:" + planeBuy);
		// Returns 1 when the last ship's purchase value is 1 or above 10, else 0.
		if (planeBuy == 1 || (planeBuy > 10))
			return 1;
		return 0;
	}
}
