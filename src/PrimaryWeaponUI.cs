/*
 * Drives the primary weapon upgrade screen for the last-used plane: the player previews higher
 * levels with Up and Down, shown on the weapon camera, then pays in one purchase for every
 * previewed level plus the next. A 15-minute cooldown stamp gates a rewarded ad worth 500 coins,
 * and a turbo toggle flips gameData.PowerMode, which is reset on enable and disable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PrimaryWeaponUI : MonoBehaviour 
{
	public DCTab tutorialTab;

	public Text levelText;

	public GameObject maxMarkObj;

	public DCCostControl upgradeCost;

	public Button upgradeBtn;

	public GameObject upgrageFxPrefab;

	public GameObject turboActive;

	WeaponCameraManager wcm;
	PlaneData planeData;

	/// <summary>
	/// initLevel is the owned level; currentLevel is the previewed one, kept between initLevel and
	/// the cost table length.
	/// </summary>
	int currentLevel;
	int initLevel;

	/// <summary>
	/// Time of the last rewarded ad; the ad button unlocks 15 minutes after it.
	/// </summary>
	DateTime lastAdsTime;
	float lastUpdateTime;

	bool isStart = false;
	
	public Text timeText;
	public Button adButton;
	public GameObject costObj;
	
	public float timeCheckInterval = 1.0f;
	
	bool tutorialSeen;
	
	void OnEnable()
	{
		// Without loaded user data the screen stays inert, since isStart false makes Update skip.
		if (DataClass.Instance == null || DataClass.Instance.userData == null)
		{
			isStart = false;
			return;
		}

		// The tip is shown and persisted on the first visit only.
		if (SettingData.Instance.primaryWeaponTipSeen == 0)
		{
			tutorialSeen = true;
			tutorialTab.TabSelect(1);

			SettingData.Instance.primaryWeaponTipSeen = 1;
			SettingData.Instance.SaveSetting();
		}
		else
		{
			tutorialTab.TabSelect(-1);
		}

		// PlaneData.list is indexed with Lastship - 1, while buyPlaneData below is indexed with
		// Lastship itself.
		int shipIndex = DataClass.Instance.userData.Lastship - 1;
		planeData = PlaneData.list[shipIndex];

		initLevel = currentLevel = DataClass.Instance.userData.buyPlaneData[DataClass.Instance.userData.Lastship].Primaryweaponlv;

		if (wcm == null)
		{
			GameObject cameraObj = GameObjectProvider.Instance.GetObject("WeaponCamera");
			wcm = cameraObj.GetComponent<WeaponCameraManager>();
		}

		GameObjectProvider.Instance.StartupObject("WeaponCamera", null);
		wcm.InitPlanes(1);

		isStart = true;

		// The timer is loaded before Update starts calling ActiveAdButton, which reads
		// lastAdsTime.
		SetInterstitalTimer();

		UpdateUI();

		DataClass.Instance.gameData.PowerMode = 0;
		turboActive.SetActive(false);
	}

	void Update()
	{
		//버튼 활성화 갱신은 매 프레임 하는 것은 낭비임으로, 1초마다 한 번으로 변경 
		if (!isStart)
			return;
		
		// lastUpdateTime advances by a fixed step rather than jumping to now, so after a long gap
		// checks run on consecutive frames until it catches up.
		if (Time.time >= lastUpdateTime) 
		{
			lastUpdateTime += timeCheckInterval;
			
			ActiveAdButton();
		}
	}

	void OnDisable()
	{
		if(wcm != null)
		{
			wcm.gameObject.SetActive(false);
		}
		
		if(DataClass.Instance != null && DataClass.Instance.gameData != null)
			DataClass.Instance.gameData.PowerMode = 0;
	}
	
	void ActiveAdButton()
	{
		if (UpdateInterstitialTime() < 1f)	//특정조건을 만족했나 확인하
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

		// Remaining cooldown plus one second; with the last ad 10 minutes ago this is 5:01, shown
		// as 00:05:01.
		TimeSpan ts = lastAdsTime.AddMinutes(15) - DateTime.Now.AddSeconds(-1);
		timeText.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
	}
	
	void SetInterstitalTimer()
	{
		if(string.IsNullOrEmpty(SettingData.Instance.lastFreeCoinVideoAd))
		{
			// An empty stamp counts as an ad 15 minutes ago, so the ad button is available at
			// once.
			lastAdsTime = DateTime.Now.AddMinutes(-15);

			SettingData.Instance.lastFreeCoinVideoAd = lastAdsTime.ToString("o");
		}
		else
		{
			// The stored text is in the round-trip format, which DateTime.Parse reads under any
			// culture; older stamps were written in the current culture.
			lastAdsTime = DateTime.Parse(SettingData.Instance.lastFreeCoinVideoAd);
		}
	}

	public void ButtonAct_Up()
	{
		// Up only previews: nothing is paid until ButtonAct_Upgrade, and the level stops at the
		// cost table length.
		if (currentLevel < planeData.primayWeaponUpgradeCost.Length)
		{
			currentLevel++;
		}

		wcm.SetWeaponLv(currentLevel, 0);
		
		UpdateUI();
		
		if (SettingData.Instance.primaryWeaponTipSeen == 0)
		{
			tutorialSeen = true;
			tutorialTab.TabSelect(1);
		}
	}

	public void ButtonAct_Down()
	{
		// The preview never drops below the level already owned.
		if (currentLevel > initLevel)
		{
			currentLevel--;
		}
		
		wcm.SetWeaponLv(currentLevel, 0);
		
		UpdateUI();
	}

	void UpdateUI()
	{
		levelText.text = currentLevel.ToString();

		upgradeBtn.interactable = (currentLevel < planeData.primayWeaponUpgradeCost.Length);
		
		// The shown cost is for the single next level, at index currentLevel; at the cap it
		// becomes free and the max mark appears.
		if (currentLevel < planeData.primayWeaponUpgradeCost.Length)
		{
			upgradeCost.Cost = planeData.primayWeaponUpgradeCost[currentLevel];
		}
		else
		{
			upgradeCost.Cost = new DCCost(DCCostType.free, 0);
		}
		
		maxMarkObj.SetActive((currentLevel >= planeData.primayWeaponUpgradeCost.Length));
	}
	
	/// <summary>
	/// Totals the costs of levels initLevel to currentLevel - 1; when any flower cost exists only
	/// the flower total is returned, other cost types are not counted, and a range with no flower
	/// or coin cost yields free with amount 1.
	/// </summary>
	DCCost SumCost()
	{
		if (currentLevel <= initLevel)
		{
			return new DCCost(DCCostType.free, 0);
		}
		
		int amt1 = 0;
		int amt2 = 0;
		
		for (int i = initLevel; i < currentLevel; i++)
		{
			if (planeData.primayWeaponUpgradeCost[i].type == DCCostType.flower)
			{
				amt2 += planeData.primayWeaponUpgradeCost[i].amount;
			}
			else if (planeData.primayWeaponUpgradeCost[i].type == DCCostType.coin)
			{
				amt1 += planeData.primayWeaponUpgradeCost[i].amount;
			}
		}
		
		if (amt2 > 0)
		{
			return new DCCost(DCCostType.flower, amt2);
		}
		else if (amt1 > 0)
		{
			return new DCCost(DCCostType.coin, amt1);
		}

		return new DCCost(DCCostType.free, 1);
	}
	
	public void ButtonAct_Upgrade()
	{
		if (SettingData.Instance.primaryWeaponTipSeen == 0)
		{
			tutorialTab.TabSelect(-1);
		}

		// This guard keeps index currentLevel valid in the loop below.
		if (currentLevel >= planeData.primayWeaponUpgradeCost.Length)
		{
			return;
		}
		
		int amt1 = 0;
		int amt2 = 0;
		
		// Buys every previewed level plus the next one: with initLevel 2 and currentLevel 3 it
		// sums costs[2] and costs[3], and the owned level becomes 4.
		for (int i = initLevel; i < currentLevel + 1; i++)
		{
			if (planeData.primayWeaponUpgradeCost[i].type == DCCostType.flower)
			{
				amt2 += planeData.primayWeaponUpgradeCost[i].amount;
			}
			else if (planeData.primayWeaponUpgradeCost[i].type == DCCostType.coin)
			{
				amt1 += planeData.primayWeaponUpgradeCost[i].amount;
			}
		}
		
		// Both credits are checked before either is spent, so a shortfall spends nothing.
		if (DataClass.Instance.userData.GetCredit(DCCostType.flower) >= amt2 
			&& DataClass.Instance.userData.GetCredit(DCCostType.coin) >= amt1)
		{
			DataClass.Instance.userData.AddCredit(DCCostType.flower, -amt2);
			DataClass.Instance.userData.AddCredit(DCCostType.coin, -amt1);
			
			DataClass.Instance.userData.buyPlaneData[DataClass.Instance.userData.Lastship].Primaryweaponlv 
					= Mathf.Min(planeData.primayWeaponUpgradeCost.Length, currentLevel + 1);
			
			// Preview and owned level are rebased together, so Down cannot go back below the new
			// level.
			initLevel = Mathf.Min(planeData.primayWeaponUpgradeCost.Length, currentLevel + 1);
			currentLevel = initLevel;
			
			wcm.SetWeaponLv(currentLevel, 0);
			
			PopFx();
			
			UpdateUI();
			
			SaveDataManager.Instance.SaveUserData();
		}
		else 
		{
			// The dialog is given the summed cost of the credit that falls short.
			NotEnoughCredit.PopNotEnoughDig(DataClass.Instance.userData.GetCredit(DCCostType.flower) < amt2 ? new DCCost(DCCostType.flower, amt2) : new DCCost(DCCostType.coin, amt1), NotEnoughAction);
		}
	}

	void NotEnoughAction(int selectNum)
	{
		// Option 0 of the shortage dialog closes this screen.
		if(selectNum == 0)
		{
			GameObjectProvider.Instance.QuitObject(gameObject);
		}
	}
	
	public void ButtonAct_AdsReward()
	{
		// In the Windows editor the ad is skipped: the cooldown restarts and the 500-coin dialog
		// opens at once.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			lastAdsTime = DateTime.Now;
			
			SettingData.Instance.lastFreeCoinVideoAd = lastAdsTime.ToString("o");
			SettingData.SetSequreString("lastFreeCoinVideoAd", SettingData.Instance.lastFreeCoinVideoAd, SettingData.Instance.enter);
			
			ActiveAdButton();
			
			DlgItemGet dlgItem = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-coin", null, "UIAnchorOver").GetComponent<DlgItemGet>();
			dlgItem.Init(500, () => {
				
				DataClass.Instance.userData.Coin += 500;
				
			});
			return;
		}

		// Ignored until the 15-minute cooldown has fully elapsed.
		if (UpdateInterstitialTime() < 1f)
		{
			return;
		}

		Debug.Log("Application.internetReachability : " + Application.internetReachability);
		
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			
			Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
			dlg.Init(string.Empty,null, Localization.Get("noConnect") + "\n" + Localization.Get("checkConnect"), Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
			
		} else {
			
			VungleHandler.Instance.ShowRewardedAd((type, success1) => {
				
				// Type 0 reports no ad to show; only type 1 with success restarts the cooldown and
				// grants the coins.
				if(type == 0)
				{
					Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
					dlg.Init(string.Empty,null, Localization.Get("noAds"), Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
					
				}
				else if(type == 1 && success1)
				{
					lastAdsTime = DateTime.Now;

					SettingData.Instance.lastFreeCoinVideoAd = lastAdsTime.ToString("o");
					SettingData.SetSequreString("lastFreeCoinVideoAd", SettingData.Instance.lastFreeCoinVideoAd, SettingData.Instance.enter);

					ActiveAdButton();

					DlgItemGet dlgItem = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-coin", null, "UIAnchorOver").GetComponent<DlgItemGet>();
					// Coins are added and saved only from the item dialog's callback.
					dlgItem.Init(500, () => {

						DataClass.Instance.userData.Coin += 500;
						
						SaveDataManager.Instance.SaveUserData();
					});
				}
			});
		}
	}
	
	float UpdateInterstitialTime()
	{
		// Fraction of the 15-minute cooldown elapsed: 450 seconds gives 0.5, and 1 or more means
		// the ad is ready.
		return (float)((DateTime.Now - lastAdsTime).TotalSeconds / (15 * 60.0f));
	}

	void PopFx()
	{
		Transform fx = PoolManagerUtility.Spawn(string.Empty, upgrageFxPrefab, "UIAnchor");
		fx.localScale = Vector3.one;
		fx.position = levelText.transform.position;
	}

	public void ButtonAct_Powermode()
	{		
		// Toggles PowerMode between 0 and 1, keeping the turbo indicator in step.
		if(DataClass.Instance.gameData.PowerMode == 0)
		{
			DataClass.Instance.gameData.PowerMode = 1;
			turboActive.SetActive(true);
		}
		else
		{
			DataClass.Instance.gameData.PowerMode = 0;
			turboActive.SetActive(false);
		}
	}

}
