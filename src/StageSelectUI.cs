/*
 * Shows one chapter of 11 stages at a time, with the selected stage's bonus coins, best clear
 * time, score and stars. currentSelect is a stage index across all chapters: its remainder by 11
 * picks the button and its quotient the chapter. For example, 25 is button 3 of the chapter
 * starting at 22, shown as stage 4. Selections are written to userData.Laststage, and playing
 * checks that the stage is open, records it in gameData and sends PLAY to the game state machine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using UnityEngine.UI;

public class StageSelectUI : MonoBehaviour
{
	public int currentSelect;

	public Transform[] btnAnchor;
	public float normalSelectWidth, finalSelectWidth;
	public Transform selectMark;

	
	public DCTab handTab;
	public Text stageNumText, bonusCoinText, clearTimeText, scoreText;

	public Sprite flowerEmptySprite, flowerFillSprite;

	public GameObject[] starObjs;

	void OnEnable() {
		
		if (DataClass.Instance==null || DataClass.Instance.userData==null)
			return;

		SettingData.Instance.CheckAttendanceDay();
			
			
		
		currentSelect = DataClass.Instance.userData.Laststage;
		
		DataClass.Instance.userData.OnStageChange.OnAction += OnStageChange;
		DataClass.Instance.userData.OnPlayerChange.OnAction += OnPlayerChange;
		
		UpdateUI();
		UpdateStageSprite();
		
		handTab.TabSelect(SettingData.Instance.controlSideType);
	}
	
	void OnDisable() {
		if (DataClass.Instance==null || DataClass.Instance.userData==null)
			return;
		
		DataClass.Instance.userData.OnStageChange.OnAction -= OnStageChange;
		DataClass.Instance.userData.OnPlayerChange.OnAction -= OnPlayerChange;
	}
	
	void OnStageChange(int index, string key, int val) {
		if (key == "on")
			UpdateUI();
	}
	
	void OnPlayerChange(string key, int val) {
		// Only Laststage changes into another chapter are handled: 12 to 20 stays in the chapter
		// starting at 11 and is ignored, while 10 to 11 redraws the sprites. ButtonAct_Select
		// stays inside the chapter and draws with its own UpdateUI call.
		if (key == "laststage" && currentSelect/11 != val/11) {
			currentSelect = val;
			UpdateStageSprite();
			UpdateUI();
		}
	}
	
	void UpdateUI() {
		// The mark moves under the chosen button's anchor; the last button gets finalSelectWidth
		// and the others get normalSelectWidth.
		selectMark.SetParent(btnAnchor[currentSelect%11].FindChild("anchor"));
		selectMark.localPosition = Vector3.zero;
		(selectMark as RectTransform).sizeDelta = new Vector2( ((currentSelect%11) >= btnAnchor.Length-1) ? finalSelectWidth : normalSelectWidth,
		                                                      (selectMark as RectTransform).sizeDelta.y);
		selectMark.localScale = Vector3.one;

		
		
		stageNumText.text = string.Format("{0}<size=60><color=yellow> {1}</color></size>", Localization.Get("stage"), currentSelect%11 + 1);
		// A stage with no score yet shows ten times its bonus: a bonus of 5 shows +50 until the
		// stage is scored, then +5.
		bonusCoinText.text = string.Format("+{0}", AppData.Instance.stageData[currentSelect].bonusCoinNum 
		                                	 * ((DataClass.Instance.userData.stageData[currentSelect].score > 0) ? 1 : 10) );
		
		
		int hour;
		// Hours appear only when above zero: 0h 3m 7s shows 03:07 and 1h 2m 5s shows 1:02:05.
		clearTimeText.text = (((hour = DataClass.Instance.userData.stageData[currentSelect].hour) > 0) ? hour+":" : string.Empty)
			+ DataClass.Instance.userData.stageData[currentSelect].minute.ToString("00" ) + ":"
			+ DataClass.Instance.userData.stageData[currentSelect].second.ToString("00");
		
		scoreText.text = DataClass.Instance.userData.stageData[currentSelect].score.ToString();
		
		SetStarCount(DataClass.Instance.userData.stageData[currentSelect].play);
	}
	
	
	void UpdateStageSprite() {
		int startStage = currentSelect/11 * 11;
		for (int i=0; i<btnAnchor.Length; i++) {
			
			DCLocalScaleAnim lsa = btnAnchor[i].FindChild("anchor").GetComponent<DCLocalScaleAnim>();
			// Switching the scale animation off and on runs its OnDisable and OnEnable again for
			// every button.
			lsa.enabled = false;
			lsa.enabled = true;
			
			int stageIndex = i + startStage;
			// CheckStageOpen can unlock the stage, so drawing a chapter also opens any stage whose
			// predecessor was played.
			int isOn = CheckStageOpen(stageIndex);
			
			btnAnchor[i].FindChild("anchor/Image-on").GetComponent<Image>().sprite = (isOn > 0) ? AppData.Instance.stageOnSprite[stageIndex]
																			: AppData.Instance.stageOffSprite[stageIndex];
		}
	}
	
	
	void SetStarCount(int num) {
		for (int i=0; i<starObjs.Length; i++) {
			starObjs[i].SetActive(false);
		}
		
		// The first num stars turn on, so num must be between 0 and starObjs.Length.
		for (int i=0; i<num; i++) {
			starObjs[i].SetActive(true);
		}
	}
	
	void UpdateStageFlower(Transform parent, int flowerNum) {
		
		(parent as RectTransform).sizeDelta = new Vector2(42+(flowerNum*28), (parent as RectTransform).sizeDelta.y);
		
		for (int i=0; i<3; i++) {
			parent.GetChild(i).gameObject.SetActive(i < flowerNum);
		}
		
		parent.GetComponent<Image>().color = (flowerNum < 3) ? new Color(1f, 1f, 1f, 0.75f) : new Color(0f, 1f, 0.4f, 0.75f);
	}
	
	
	public void ButtonAct_Select(int num) {
		int startStage = currentSelect/11 * 11;
		
		// num is a button index within the current chapter, so the selection stays in that
		// chapter.
		currentSelect = num+startStage;
		
		DataClass.Instance.userData.Laststage = currentSelect;
		
		UpdateUI();
	}
	

	
	public void ButtonAct_Play() {
		int isOn = CheckStageOpen(currentSelect);
		
		if (isOn == 0) {
			ToasterMessage.Instance.SetImageMessage(SpriteProvider.Instance.GetSprite("icon-warning"), Localization.Get("stageIsLock"), "help_bt");
			return;
		}
		
		// When the current ship's Plane value is above 10, each play lowers it by one and saves.
		if (DataClass.Instance.userData.buyPlaneData[DataClass.Instance.userData.Lastship].Plane > 10) {
			DataClass.Instance.userData.buyPlaneData[DataClass.Instance.userData.Lastship].Plane--;
			SaveDataManager.Instance.SaveUserData();
		}
		
		DataClass.Instance.gameData.GameStage = currentSelect;
		
		DataClass.Instance.AddPlayCount();
		
		AppData.Instance.UnloadStageSprite();
		
		GameControl.Instance.fsm.SendEvent("PLAY");
		
		
		int chapterNum = 1 + currentSelect / 11;
		int stageNum = 1 + currentSelect%11;
		// Analytics labels are 1-based, so index 25 logs stage3-4.
		GameControl.Instance.googleAnalytics.LogEvent("stage", "play", "stage"+chapterNum +"-" +stageNum, 1);
	}
	
	#region Check Stage Open
	int CheckStageOpen(int number) {
		// A locked stage (On 0) opens once the previous stage has been played: On becomes 1 and 1
		// is returned. Stage 0 cannot open this way. In every other case the stored On value is
		// returned as it is.
		if (DataClass.Instance.userData.stageData[number].On == 0) {
			if ( (number > 0) && (DataClass.Instance.userData.stageData[number-1].play > 0) ) {
				DataClass.Instance.userData.stageData[number].On = 1;
				return 1;
			}
			return 0;
		}
		
		return DataClass.Instance.userData.stageData[number].On;
	}
	#endregion
	
	
	public IEnumerator StartLoad(int strSceneName) {
		
		// Waits 0.1 seconds, then loads the scene by build index and passes its progress to the
		// transition gauge each frame until it is done.
		yield return new WaitForSeconds(0.1f);
		
		AsyncOperation async = Application.LoadLevelAsync(strSceneName);
		
		while (!async.isDone) {
			SceneTransition.Instance.SetGauge(async.progress);
			
			yield return true;
		}
	}
	
	
}
