/*
 * Runs the secondary-weapon upgrade panel for the ship last chosen. OnEnable reads that ship's
 * saved weapon level, shows the tutorial tab the first time the panel opens, starts the weapon
 * camera and loads the rewarded-ad timestamp. Up and Down move a preview level between the saved
 * level and the end of the cost table, and each move updates the camera preview and the cost
 * shown. Upgrade charges the summed step costs and saves. Update refreshes a rewarded-ad button
 * once per interval against a 15-minute cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SecondaryWeaponUI : MonoBehaviour {

    public DCTab tutorialTab;

    public Text levelText;
    /// <summary>
    /// Seconds between refreshes of the ad button in Update.
    /// </summary>
    public float timeCheckInterval = 1;
    public GameObject maxMarkObj;
    public DCCostControl upgradeCost;
    public Button upgradeBtn;
    public GameObject upgrageFxPrefab;

    PlaneData planeData;

    WeaponCameraManager wcm;

    /// <summary>
    /// currentLevel is the previewed level and indexes the next step's cost. initLevel is the saved
    /// level, the floor for Down and the first step that is charged.
    /// </summary>
    int currentLevel;
    int initLevel;

    /// <summary>
    /// The start of the 15-minute ad cooldown.
    /// </summary>
    DateTime lastAdsTime;
    float lastUpdateTime;
    /// <summary>
    /// Stays false until OnEnable completes, so Update touches nothing before setup.
    /// </summary>
    bool isStart = false;

    public Text timeText;
    public Button adButton;
    public GameObject costObj;

    bool tutorialSeen;

    void OnEnable()
    {
        // Without loaded user data the panel stays inert.
        if (DataClass.Instance == null || DataClass.Instance.userData == null)
        {
            isStart = false;
            return;
        }

        // A flag of 0 marks the first visit: tab 1 opens and the flag is saved as 1, so this
        // branch runs only once.
        if (SettingData.Instance.secondaryWeaponTipSeen == 0)
        {
            tutorialSeen = true;
            tutorialTab.TabSelect(1);
            SettingData.Instance.secondaryWeaponTipSeen = 1;
            SettingData.Instance.SaveSetting();
        }
        else
        {
            tutorialTab.TabSelect(-1);
        }

        // PlaneData.list is indexed from 0 by Lastship - 1, while buyPlaneData is indexed by
        // Lastship itself. For example, Lastship 3 reads list[2] and buyPlaneData[3].
        int planeIndex = DataClass.Instance.userData.Lastship - 1;
        planeData = PlaneData.list[planeIndex];

        initLevel = currentLevel = DataClass.Instance.userData.buyPlaneData[DataClass.Instance.userData.Lastship].Secondlyweaponlv;


        // The camera manager is found once and cached. StartupObject runs on every enable, because
        // OnDisable deactivates its GameObject.
        if (wcm == null)
        {
            wcm = GameObjectProvider.Instance.GetObject("WeaponCamera").GetComponent<WeaponCameraManager>();
        }
        GameObjectProvider.Instance.StartupObject("WeaponCamera", null);

        wcm.InitPlanes(2);
        isStart = true;

        SetInterstitalTimer();
        UpdateUI();
    }

    void OnDisable()
    {
        if (wcm != null)
            wcm.gameObject.SetActive(false);
    }

    void Update()
    {
        if (!isStart) return;

        // lastUpdateTime advances by the interval, not to Time.time. When it lags, say at 100 s
        // with an interval of 1, this runs once per frame until it catches up.
        if (Time.time >= lastUpdateTime)
        {
            lastUpdateTime += timeCheckInterval;
            ActiveAdButton();
        }
    }

    void ActiveAdButton()
    {

        // A ratio below 1 means less than 15 minutes since the last ad, so the reward is hidden
        // and the countdown is shown.
        if (UpdateInterstitialTime() < 1f)
        {
            adButton.interactable = false;
            costObj.SetActive(false);
            timeText.gameObject.SetActive(true);
        }
        else
        {
            adButton.interactable = true;
            costObj.SetActive(true);
            costObj.transform.Find("Text-coin").GetComponent<Text>().text = "+" + 500;
            timeText.gameObject.SetActive(false);
        }
        // Time left is the last ad plus 15 minutes minus (now - 1 s). An ad 10 minutes ago shows
        // 00:05:01.
        TimeSpan timeSpan = lastAdsTime.AddMinutes(15) - DateTime.Now.AddSeconds(-1);

        timeText.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    void SetInterstitalTimer()
    {
        // With no stored time, the timestamp is backdated 15 minutes so the ad is available at
        // once. The "o" round-trip format is what DateTime.Parse reads back later.
        if (string.IsNullOrEmpty(SettingData.Instance.lastFreeCoinVideoAd2))
        {
            lastAdsTime = DateTime.Now.AddMinutes(-15);
            SettingData.Instance.lastFreeCoinVideoAd2 = lastAdsTime.ToString("o");
        }
        else
        {
            lastAdsTime = DateTime.Parse(SettingData.Instance.lastFreeCoinVideoAd2);
        }
    }

    public void ButtonAct_Up()
    {
        // The cost table length is the top level, so the preview stops there.
        if (currentLevel < planeData.secondaryWeaponUpgradeCost.Length)
        {
            currentLevel++;
        }
        wcm.SetWeaponLv(0, currentLevel);
        UpdateUI();

        if (SettingData.Instance.secondaryWeaponTipSeen == 0)
        {
            tutorialSeen = true;
            tutorialTab.TabSelect(1);
        }
    }

    public void ButtonAct_Down()
    {
        // The preview can't drop below the level already bought.
        if (currentLevel > initLevel)
        {
            currentLevel--;
        }
        wcm.SetWeaponLv(0, currentLevel);
        UpdateUI();
    }

    void UpdateUI()
    {
        levelText.text = currentLevel.ToString();

        // Below the top level, the cost shown is the entry at currentLevel. For example, with 5
        // entries and level 3, cost[3] is shown. At the top level the cost is free and the max
        // mark appears.
        upgradeBtn.interactable = currentLevel < planeData.secondaryWeaponUpgradeCost.Length;
        if (currentLevel < planeData.secondaryWeaponUpgradeCost.Length)
            upgradeCost.Cost = planeData.secondaryWeaponUpgradeCost[currentLevel];
        else
            upgradeCost.Cost = new DCCost(DCCostType.free, 0);

        maxMarkObj.SetActive(currentLevel >= planeData.secondaryWeaponUpgradeCost.Length);
    }

    /// <summary>
    /// Sums steps initLevel through currentLevel - 1. Any flower cost wins over coin, and an
    /// all-free range gives a free cost of 1.
    /// </summary>
    DCCost SumCost()
    {
        if (currentLevel <= initLevel)
            return new DCCost(DCCostType.free, 0);

        int coin = 0;
        int flower = 0;
        for (int i = initLevel; i < currentLevel; i++)
        {
            if (planeData.secondaryWeaponUpgradeCost[i].type == DCCostType.flower)
            {
                flower += planeData.secondaryWeaponUpgradeCost[i].amount;
            }
            else if (planeData.secondaryWeaponUpgradeCost[i].type == DCCostType.coin)
            {
                coin += planeData.secondaryWeaponUpgradeCost[i].amount;
            }
        }

        if (flower > 0)
            return new DCCost(DCCostType.flower, flower);
        else if (coin > 0)
            return new DCCost(DCCostType.coin, coin);
        else
            return new DCCost(DCCostType.free, 1);
    }

    public void ButtonAct_Upgrade()
    {
        if (SettingData.Instance.secondaryWeaponTipSeen == 0)
        {
            tutorialTab.TabSelect(-1);
        }

        // Nothing can be bought at the top level.
        if (currentLevel >= planeData.secondaryWeaponUpgradeCost.Length)
            return;

        int coin = 0;
        int flower = 0;
        // The loop includes currentLevel, so the purchase runs to one level past the preview. With
        // initLevel 2 and currentLevel 3, it charges cost[2] + cost[3] and the new level is 4.
        for (int i = initLevel; i < currentLevel + 1; i++)
        {
            if (planeData.secondaryWeaponUpgradeCost[i].type == DCCostType.flower)
            {
                flower += planeData.secondaryWeaponUpgradeCost[i].amount;
            }
            else if (planeData.secondaryWeaponUpgradeCost[i].type == DCCostType.coin)
            {
                coin += planeData.secondaryWeaponUpgradeCost[i].amount;
            }
        }

        // Both currencies must cover their sums before either is deducted.
        if (DataClass.Instance.userData.GetCredit(DCCostType.flower) >= flower && DataClass.Instance.userData.GetCredit(DCCostType.coin) >= coin)
        {
            DataClass.Instance.userData.AddCredit(DCCostType.flower, -flower);
            DataClass.Instance.userData.AddCredit(DCCostType.coin, -coin);
            // Mathf.Min keeps the stored level within the cost table.
            DataClass.Instance.userData.buyPlaneData[DataClass.Instance.userData.Lastship].Secondlyweaponlv = Mathf.Min(planeData.secondaryWeaponUpgradeCost.Length, currentLevel + 1);
            initLevel = Mathf.Min(planeData.secondaryWeaponUpgradeCost.Length, currentLevel + 1);
            currentLevel = initLevel;

            wcm.SetWeaponLv(0, currentLevel);

            PopFx();
            UpdateUI();

            // Saved only after the credits, level and display are all updated.
            SaveDataManager.Instance.SaveUserData();
        }
        else
        {
            // The dialog is given the summed cost of the credit that falls short.
            NotEnoughCredit.PopNotEnoughDig(DataClass.Instance.userData.GetCredit(DCCostType.flower) < flower ? new DCCost(DCCostType.flower, flower) : new DCCost(DCCostType.coin, coin), NotEnoughAction);
        }
    }

    /// <summary>
    /// Choice 0 in the shortage dialog closes this panel, and any other choice does nothing.
    /// </summary>
    void NotEnoughAction(int selectNum)
    {
        if (selectNum == 0)
        {
            GameObjectProvider.Instance.QuitObject(gameObject);
        }
    }

    public void ButtonAct_AdsReward()
    {
        // In the Windows editor no ad is shown: the cooldown restarts and 500 coins are granted
        // through the item dialog's callback, without SaveUserData.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            lastAdsTime = DateTime.Now;
            SettingData.Instance.lastFreeCoinVideoAd2 = lastAdsTime.ToString("o");
            SettingData.SetSequreString("lastFreeCoinVideoAd2", SettingData.Instance.lastFreeCoinVideoAd2, SettingData.Instance.enter);

            ActiveAdButton();

            DlgItemGet itemGet = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-coin", null, "UIAnchorOver").GetComponent<DlgItemGet>();
            itemGet.Init(500, () =>
            {
                DataClass.Instance.userData.Coin += 500;
            });
        }
        else
        {
            Debug.Log("Application.internetReachability : " + Application.internetReachability);
            // Only when the cooldown has run out. With no network a dialog is shown and no ad is
            // requested.
            if (UpdateInterstitialTime() >= 1f)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
					Dialogue dialogue = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
					dialogue.Init(string.Empty, null, Localization.Get("noConnect") + "\n" + Localization.Get("checkConnect"), Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
					return;
                }
                VungleHandler.Instance.ShowRewardedAd((type, success1) =>
                {
                    // Type 0 shows the no-ads dialog. Type 1 with success restarts the cooldown,
                    // stores it and grants 500 coins. Any other result does nothing.
                    if (type == 0)
                    {
						Dialogue dialogue = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
						dialogue.Init(string.Empty, null, Localization.Get("noAds"), Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
                    }
                    else if (type == 1 && success1)
                    {
                        lastAdsTime = DateTime.Now;
                        SettingData.Instance.lastFreeCoinVideoAd2 = lastAdsTime.ToString("o");
                        SettingData.SetSequreString("lastFreeCoinVideoAd2", SettingData.Instance.lastFreeCoinVideoAd2, SettingData.Instance.enter);

                        ActiveAdButton();

                        DlgItemGet itemGet = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-coin", null, "UIAnchorOver").GetComponent<DlgItemGet>();
                        itemGet.Init(500, () =>
                        {
                            DataClass.Instance.userData.Coin += 500;
                            SaveDataManager.Instance.SaveUserData();
                        });
                    }
                });
            }
        }

    }

    float UpdateInterstitialTime()
    {
        // Returns the fraction of the 15-minute cooldown that has passed, where 450 s gives 0.5
        // and 1 or more means ready.
        return (float)(DateTime.Now - lastAdsTime).TotalSeconds / (60f * 15);
    }

    void PopFx()
    {
        // The pooled upgrade effect is placed at full scale on the level text.
        Transform fx = PoolManagerUtility.Spawn(string.Empty, upgrageFxPrefab, "UIAnchor");
        fx.localScale = Vector3.one;
        fx.position = levelText.transform.position;
    }
}
