/*
 * Holds the inspector-set game tables (costs, locale entries, dodge items and stages) behind a
 * single static Instance, and builds, releases and looks up data from them. LoadStageSprite must
 * run before UnloadStageSprite, because the latter indexes the arrays the former creates.
 * CheckFirst reads and writes the user data held by DataClass and saves it through
 * SaveDataManager.
 */
using UnityEngine;
/// <summary>
/// 게임에 대한 데이터들
/// </summary>

public class AppData : MonoBehaviour {
	public static AppData Instance;
	public Font unicodeFont;


    public LocalData[] localData;
    public bool banner = false;
    public DCCost shieldCost;
    public DCCost resurrection1Cost;
    public DCCost resurrection2Cost;
    public DCCost spPackCost;
    public DCCost facebookCost;
    public DCCost twitterCost;

    [System.Serializable]
    public class DodgeItem {
        public DCCost cost;
        public float bonusDodgeRatio;
    }
    public DodgeItem[] dodgeItemData;
    public StageData[] stageData;


    [HideInInspector]
    public Sprite[] stageOnSprite;
    [HideInInspector]
    public Sprite[] stageOffSprite;

    /// <summary>
    /// Linear search that returns the first entry whose localCode equals the argument. It returns
    /// null when the array is unset or nothing matches.
    /// </summary>
    public LocalData GetLocalData(string localCode) {
        if (localData == null)
            return null;

        for (int n1 = 0; n1 < localData.Length; n1++) {
			if (localData[n1].localCode == localCode) {
				return localData[n1];
			}
        }
        return null;
    }
	void Awake() {
        if (Instance != null) { // 한번만 실행되도록 함...
			// A second copy destroys its own GameObject and returns before touching Instance, so
			// the first copy stays registered.
			DestroyObject(gameObject);
			return;
        }
		Instance = this;
	}

    public void LoadStageSprite() {
        stageOnSprite = new Sprite[DCConst.maxStage];
        stageOffSprite = new Sprite[DCConst.maxStage];
        for (int n1 = 0; n1 < DCConst.maxStage; n1++) {
            // For n1 = 0 the paths are "stageImage/stage-01" and "stageImage/stage-01-off". Each
            // texture becomes a sprite with its pivot at the bottom-left corner and 48 pixels per
            // world unit.
            string path = string.Format("stageImage/stage-{0}", (n1 + 1).ToString("00"));
            Texture2D tempTexture2D = Resources.Load(path) as Texture2D;
            stageOnSprite[n1] = Sprite.Create(tempTexture2D, new Rect(0, 0, tempTexture2D.width, tempTexture2D.height), Vector2.zero, 48f);

            path = string.Format("stageImage/stage-{0}-off", (n1 + 1).ToString("00"));
            tempTexture2D = Resources.Load(path) as Texture2D;
            stageOffSprite[n1] = Sprite.Create(tempTexture2D, new Rect(0, 0, tempTexture2D.width, tempTexture2D.height), Vector2.zero, 48f);
        }
    }
    public void CheckFirst() {
        Debug.Log("CheckFirst:" + DataClass.Instance.userData.first);
        // 첫 실행이라서 날개 50개 넣어주기.
        if (DataClass.Instance.userData.first == 0) {

            Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
            dlg.Init(string.Empty, SpriteProvider.Instance.GetSprite("flower"), Localization.Get("gift"),
                     Localization.Get("ok"), null, (int num) => {
                        // Only a callback value of 0 grants the reward. Any other value leaves
                        // first at 0, so the dialog appears again the next time CheckFirst runs.
                        if (num == 0) {
                            DataClass.Instance.userData.Wing += 50;
                            DataClass.Instance.userData.first = 1;
                            SaveDataManager.Instance.SaveUserData();
                        }
                     }, false, "pop_confirm", "cancle");
        }
    }
	public void UnloadStageSprite() {
		for (int n1 = 0; n1 < DCConst.maxStage; n1++) {
			Destroy(stageOnSprite[n1]);
			Destroy(stageOffSprite[n1]);
		}
	}
}
