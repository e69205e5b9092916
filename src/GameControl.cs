/*
 * Acts as the scene-wide controller: one static Instance that forwards FSM and UI calls to the
 * player, camera, enemy, storyboard and ad singletons. Pauses are counted in the static
 * pauseDepth, so nested PauseGame and ResumeGame calls restore time only after every pause is
 * undone. Each frame it answers Escape by looking for the topmost active tagged panel under
 * UIAnchorOver, then under UIAnchor, and falls back to the exit dialog. When the application
 * resumes it opens an in-game exit dialog unless a tagged panel is already showing.
 */
using System;
using UnityEngine;

public class GameControl: MonoBehaviour {
    public PlayMakerFSM fsm;
	public static GameControl Instance = null;
    public GoogleAnalyticsV3 googleAnalytics;
    public DCAction OnLevelLoadEnd;
    public static DCAction<bool> OnPause;
	[HideInNormalInspector]
    public bool exitMenuIsPop;
    [HideInNormalInspector]
    public int screenWidth;
    [HideInNormalInspector]
    public int screenHeight;

    public static int pauseDepth = 0;
    public static float backupTimeScale = 0;
	public static bool adPause = false;

    /// <summary>
    /// The time scale is saved only on the first pause. Example: at scale 1, two pauses leave depth
    /// 2 and backupTimeScale 1, not the 0 set by the first call.
    /// </summary>
    public static void PauseGame()
    {
        if (pauseDepth == 0)
        {
            backupTimeScale = Time.timeScale;
        }
        pauseDepth++;
        Time.timeScale = 0;
		MusicManager.setVolume(0, 0);
        OnPause.doAction(true);
    }
    public static void ResumeGame()
    {
        // Extra calls are clamped at depth 0. Time is restored only at depth 0, and a saved scale
        // of 0 becomes 1. With depth 2, one call leaves depth 1 and timeScale 0, so listeners
        // still get true and music stays muted.
        pauseDepth--;
        if (pauseDepth < 0)
        {
            pauseDepth = 0;
        }
        if (pauseDepth <= 0)
        {
            Time.timeScale = backupTimeScale == 0 ? 1 : backupTimeScale;
        }
        if (Time.timeScale == 0)
        {
            OnPause.doAction(true);
			MusicManager.setVolume(0, 0);
        }
        else
        {
            OnPause.doAction(false);
			MusicManager.setVolume(SettingData.Instance.musicVolume == 0 ? 0 : 1, 0);
        }
    }
    /// <summary>
    /// Sets the time scale directly without changing pauseDepth, so a later ResumeGame still counts
    /// down the existing depth.
    /// </summary>
    public static void ForcedResume() {
        Time.timeScale = 1;
    }
    void Awake()
    {
		exitMenuIsPop = false;
        if (Instance != null) { // 한번만 실행되도록 함... (두번 실행되어 소리가 겹쳐서 나오는현상)
			DestroyObject(gameObject);
			return;
        }

		if (StartFlag.isStart == false) {
			DestroyObject(gameObject);
			return;
		}

		Instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		screenWidth = Screen.width;
		screenHeight = Screen.height;

        Instantiate(googleAnalytics);
        googleAnalytics.StartSession();
    }
    void OnApplicationQuit()
    {
        googleAnalytics.StopSession();
    }

	public void AppearPlane() {
		PlayerControl.Instance.StatPlayer();
	}
    public void SetPlayerControl(bool isOn) {
        PlayerControl.Instance.IsControll = isOn;
    }
    public void SetCameraFollowMove(bool isOn) {
        CameraControl.Instance.isControll = isOn;
    }
    public void PlayerMoveToOut()
    {
        if (DataClass.Instance.gameData.StageClear > 0)
        {
            PlayerControl.Instance.PlayerMoveToOut();
        }
    }
    public void PlanesChange()
    {
        fsm.SendEvent("GAMEOVER");
    }
    public void AllEnemyDestruction() {
        EnemyControl.Instance.AllEnemyDestruction();
    }
    public void CreateAllEnemy() {
        GameData gameData = DataClass.Instance.gameData;
        // While the stage's patternOrder has entries left, this takes the next one and
        // post-increments GamePatternOrder. With three entries, calls at order 0, 1 and 2 set
        // patterns 0 to 2, and the fourth call reaches the end-of-stage branch.
        if (AppData.Instance.stageData[gameData.GameStage].patternOrder.Length > gameData.GamePatternOrder)
        {
            gameData.GamePattern = AppData.Instance.stageData[gameData.GameStage].patternOrder[gameData.GamePatternOrder++];
            EnemyControl.Instance.SetPattern(gameData.GamePattern);
        }
        else
        {
            // StageClear 1 sends the runaway event. Any other value is set to 2 before the clear
            // event is sent.
            if (DataClass.Instance.gameData.StageClear == 1)
            {
                // 도망 패턴~~
                StoryboardManager.Instance.fsm.SendEvent("RUNAWAY");
            }
            else
            {
                DataClass.Instance.gameData.StageClear = 2;
                StoryboardManager.Instance.fsm.SendEvent("GAMECLEAR");
            }
            // 모든 패턴 다 돌았음.
        }
    }
    void OnLevelWasLoaded(int level)
    {
        DCUtility.sceneStartTime = Time.time;
        OnLevelLoadEnd.doAction();
    }
    public void BossRunAway()
    {
        EnemyControl.Instance.BossRunAway();
    }


	// 팝업 (개그컷) 생기면 여기 체크
	void OnApplicationPause(bool pause)
	{
		if (!StartFlag.isStart) {
			return;
		}

		// Only resuming is handled. A pause flagged by adPause is consumed here once, without
		// showing anything.
		if (pause == false)
		{
			if (adPause) {
				adPause = false;
				return;
			}
			GameObject anchorOverObj = GameObject.FindGameObjectWithTag("UIAnchorOver");
			// Any active child with one of these tags means a panel is already open, so no exit
			// dialog is opened.
			if (anchorOverObj != null) {
				Transform uiAnchorOver = anchorOverObj.transform;
				int childCount = uiAnchorOver.childCount;
				Transform child;
				for (int i = childCount - 1; i >= 0; i--) {
					child = uiAnchorOver.GetChild(i);
					if (child.gameObject.activeSelf) {
						switch (child.tag)
						{
						case "UIOverlap":
						case "UIInstance":
						case "UIDontBack":			// 뒤로 갈 수 없는 것
							return;
						}
					}
				}
			}
			GameObject anchorObj = GameObject.FindGameObjectWithTag("UIAnchor");
			if (anchorObj != null) {
				Transform uiAnchor = anchorObj.transform;
				int childCount = uiAnchor.childCount;
				for (int i = childCount - 1; i >= 0; i--) {
					Transform child = uiAnchor.GetChild(i);
					if (child.gameObject.activeSelf) {
						switch (child.tag)
						{
						case "UIOverlap":
						case "UIInstance":
						case "UIBase":			// 뒤로 갈 수 없는 것
							return;
						}
					}
				}
			}

			Debug.Log("pauseDepth : " + pauseDepth + ", " + Time.time);
			// The exit dialog is skipped while the game is paused and during the first 3 seconds
			// of play time.
			if (pauseDepth <= 0 && Time.time > 3) {
				GameObjectProvider.Instance.StartupObject("dlg-inGameExit", null);
			}
		}
	}
	
	private bool BackEventProc(Transform uiAnchor) {
		int childCount = uiAnchor.childCount;
		Transform child;
		// Walks children from last to first, so the latest sibling wins. The first active child
		// with one of the five tags decides the action; inactive or untagged children are skipped,
		// and false means none matched.
		for (int i = childCount - 1; i >= 0; i--)
		{
			child = uiAnchor.GetChild(i);
			if (child.tag == "UIDontBack" && child.gameObject.activeSelf)  // 뒤로 갈 수 없는 것
			{
				child.gameObject.SendMessage("BackEvent", SendMessageOptions.DontRequireReceiver);
				return true;
			}
			else if (child.tag == "UIBackable" && child.gameObject.activeSelf)  // 뒤로 갈 수 있는 것
			{
				fsm.SendEvent("BACK");
				return true;
			}
			else if (child.tag == "UIOverlap" && child.gameObject.activeSelf) 
			{
				// Overlap and instance panels are both told they were closed by back. Overlap
				// panels are then quit, while instance panels are killed.
				child.SendMessage("ButtonActSelect", (int)ButtonActType.BACK, SendMessageOptions.DontRequireReceiver);
				GameObjectProvider.Instance.QuitObject(child.gameObject);
				return true;
			}
			else if (child.tag == "UIInstance" && child.gameObject.activeSelf) 
			{
				child.SendMessage("ButtonActSelect", (int)ButtonActType.BACK, SendMessageOptions.DontRequireReceiver);
				GameObjectProvider.Instance.KillObject(child.gameObject);
				return true;
			}
			else if (child.tag == "UIBase" && child.gameObject.activeSelf) 
			{
				PopAppExitDialogue();
				return true;
			}
		}
		return false;
	}
	
	void Update()
	{

		// Runs a full collection every 30th frame, about twice a second at 60 frames per second.
		if (Time.frameCount % 30 == 0)
		{
			GC.Collect();
		}


		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored while a level loads. Otherwise the overlay anchor is tried before
			// the base anchor, and the exit dialog appears only if neither handles it.
			if (Application.isLoadingLevel)
				return;
			
			DCUtility.soundPopAtOrigin("cancle", false);
			
			Debug.Log("Back KeyDown");
			GameObject uiAnchorOver = GameObject.FindGameObjectWithTag("UIAnchorOver");
			if (uiAnchorOver != null) {
				if (BackEventProc(uiAnchorOver.transform))
					return;
			}
			GameObject uiAnchor = GameObject.FindGameObjectWithTag("UIAnchor");
			if (uiAnchor != null) {
				if (BackEventProc(uiAnchor.transform))
					return;
			}
			PopAppExitDialogue();
		}
	}
	
	public void PopAppExitDialogue()
	{
		// exitMenuIsPop blocks a second exit dialog while it is set; Awake clears it.
		if (exitMenuIsPop)
			return;
		
		Debug.Log("PopAppExitDialogue");
		exitMenuIsPop = true;
        PrefabProvider.Instance.InstancePrefab("dlgExit", Vector3.zero, Quaternion.identity, null, "UIAnchorOver");
	}

	public void ShowBanner() {
		AdmobHandler.Instance.ShowBanner();
	}
	public void ShowBannerBottom() {
		AdmobHandler.Instance.ShowBannerBottom();
	}
    public void DestroyBanner()
    {
        AdmobHandler.Instance.DestroyBanner();
    }
	public void HideAllBanner() {
		AdmobHandler.Instance.HideAllBanner();
	}
	public void PreloadingBanner() {
		AdmobHandler.Instance.PreloadingBanner();
	}
	public void RequestInterstitial() {
		AdmobHandler.Instance.RequestInterstitial();
	}
	public void ShowInterstitial() {
		AdmobHandler.Instance.ShowInterstitial();
	}
    public void RequestInterstitialGift() {
        AdmobHandler.Instance.RequestInterstitialGift();
    }
}
