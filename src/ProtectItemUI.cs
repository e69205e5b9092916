/*
 * Sells shields and resurrections for in-game currency and grants them for free after rewarded
 * ads, each ad kind behind its own 20-minute cooldown. OnEnable loads the last ad times from
 * SettingData, then Update re-checks both cooldowns once per timeCheckInterval. Each check
 * switches that ad's button between a countdown and its cost display. A watched shield ad grants 5
 * shields and a resurrection ad grants 1, and either one saves the current time as a round-trip
 * string through SetSequreString. Purchases go through ConsumeCost, and only a successful charge
 * adds items, saves user data and plays the buy effect.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ProtectItemUI : MonoBehaviour
{
	public DCCostControl sheildCostC;
	public DCCostControl resurrection1C;
	public DCCostControl resurrection10C;
	
	public GameObject buyFxPrefab;
	public Transform buyShieldFxPos;
	public Transform buyResurrectionFxPos;

	void OnEnable() {
		// The cooldown times must be loaded before Update's first tick, which compares them with
		// DateTime.Now.
		isStart = true;
		SetInterstitalTimer();
		UpdateUI();
	}
	
	#region Interstitial
	
	DateTime lastShieldAdsTime;
	DateTime lastResurrectionAdsTime;
	/// <summary>
	/// Next Time.time at which Update re-checks the cooldowns; it is 0 on a new component, so the
	/// first frame checks at once.
	/// </summary>
	float lastUpdateTime;
	bool isStart;
	
	public float timeCheckInterval = 1.0f;

	public Text timeShieldText;
	public Button adShieldButton;

	public Text timeResurrectionText;
	public Button adResurrectionButton;

	public GameObject costShieldObj;
	public GameObject costResurrectionObj;

	void Update() {
		if (isStart == false) return;
		
		if (Time.time >= lastUpdateTime) {
			// Advancing by the interval rather than re-reading Time.time keeps the checks on a
			// fixed grid, once a second by default.
			lastUpdateTime += timeCheckInterval;
			ActiveShieldAdButton();
			ActiveResurrectionAdButton();
		}
	}
	
	void ActiveShieldAdButton() {
		// Below 1 means less than 20 minutes since the last shield ad, so the button is disabled
		// and the countdown replaces the cost.
		if (CheckShieldAdsTime() < 1) {
			adShieldButton.interactable = false;
			costShieldObj.SetActive(false);
			timeShieldText.gameObject.SetActive(true);
		} else {
			adShieldButton.interactable = true;
			costShieldObj.SetActive(true);
			timeShieldText.gameObject.SetActive(false);
		}
		
		// This is the remaining cooldown plus one second: five minutes after the ad it is 15m01s,
		// shown as 00:15:01. Once the cooldown is over, the branch above hides the text.
		TimeSpan ts = lastShieldAdsTime.AddMinutes(20f) - DateTime.Now.AddSeconds(-1.0d);
		timeShieldText.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
	}
	
	void ActiveResurrectionAdButton() {
		if (CheckResurrectionAdsTime() < 1) {
			adResurrectionButton.interactable = false;
			costResurrectionObj.SetActive(false);
			timeResurrectionText.gameObject.SetActive(true);
		} else {
			adResurrectionButton.interactable = true;
			costResurrectionObj.SetActive(true);
			timeResurrectionText.gameObject.SetActive(false);
		}
		
		TimeSpan ts = lastResurrectionAdsTime.AddMinutes(20f) - DateTime.Now.AddSeconds(-1.0d);
		timeResurrectionText.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
	}
	
	
	public void ButtonAct_AdsShield() {
	
		// In the Windows editor the 5 shields are granted directly, skipping the cooldown check,
		// the connection check and the ad.
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			lastShieldAdsTime = DateTime.Now;
			SettingData.Instance.lastShieldVideoAd = lastShieldAdsTime.ToString("o");
			SettingData.SetSequreString("lastShieldVideoAd", SettingData.Instance.lastShieldVideoAd, SettingData.Instance.enter);
			ActiveShieldAdButton();

			
			DlgItemGet dlg = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-shield", null, "UIAnchorOver")
				.GetComponent<DlgItemGet>();
			dlg.Init(5, null);
			
			DataClass.Instance.userData.Shield+=5;
			SaveDataManager.Instance.SaveUserData();
			
			return;
		}
		
		// Taps during the cooldown do nothing, whatever the button's interactable state.
		if (CheckShieldAdsTime() < 1) {
			return;
		} 
		
		// With no network the ad is not requested, and a dialog asks the player to check the
		// connection.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver")
							.GetComponent<Dialogue>();
			
			dlg.Init(string.Empty, null, Localization.Get("noConnect") + "\n" + Localization.Get("checkConnect"),
				Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
		} else {
			
			UnityAdsHandler.Instance.ShowRewardedAd(delegate(int type1, bool success1) {
				// Callback type 0 shows the no-ads dialog and type 1 reports a finished ad. The
				// reward is given only when success is also true; other types do nothing.
				if (type1 == 0) {
					Dialogue dlg1 = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver")
						.GetComponent<Dialogue>();
					
					dlg1.Init(string.Empty, null, Localization.Get("noAds"),
						Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
				} else if (type1 == 1) {
					if (success1) {
						// The stamp is set and saved before the reward, so ActiveShieldAdButton
						// locks the button at once.
						lastShieldAdsTime = DateTime.Now;
						
						SettingData.Instance.lastShieldVideoAd = lastShieldAdsTime.ToString("o");
						SettingData.SetSequreString("lastShieldVideoAd", SettingData.Instance.lastShieldVideoAd, SettingData.Instance.enter);
						
						ActiveShieldAdButton();
						
						DlgItemGet dlg1 = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-shield", null, "UIAnchorOver")
							.GetComponent<DlgItemGet>();
						dlg1.Init(5, null);
						
						DataClass.Instance.userData.Shield+=5;
						SaveDataManager.Instance.SaveUserData();

						GameControl.Instance.googleAnalytics.LogEvent("item", "adsBuy", "shield", 5);
					}
				}
			});
		}
	}
	
	public void ButtonAct_AdsResurrection() {
		if (CheckResurrectionAdsTime() < 1) {
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver")
				.GetComponent<Dialogue>();
			
			dlg.Init(string.Empty, null, Localization.Get("noConnect") + "\n" + Localization.Get("checkConnect"),
             Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
		} else {
			
			// Resurrection ads go through the AdMob handler and follow the same type and success
			// rules as the shield ad, but grant one resurrection.
			AdmobHandler.Instance.ShowRewardVideo(delegate(int type, bool success) {					
					if (type == 0) {
						Dialogue dlg1 = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver")
							.GetComponent<Dialogue>();
						
						dlg1.Init(string.Empty, null, Localization.Get("noAds"),
             					Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
									
					} else if (type == 1) {
						if (success) {
							lastResurrectionAdsTime = DateTime.Now;
							
							SettingData.Instance.lastResurrectionVideoAd = lastResurrectionAdsTime.ToString("o");
							SettingData.SetSequreString("lastResurrectionVideoAd", SettingData.Instance.lastResurrectionVideoAd, SettingData.Instance.enter);
							
							ActiveResurrectionAdButton();
							
							DlgItemGet dlg1 = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-resurrection", null, "UIAnchorOver")
								.GetComponent<DlgItemGet>();
							dlg1.Init(1, null);
							
							DataClass.Instance.userData.Resurrection++;
							SaveDataManager.Instance.SaveUserData();

							GameControl.Instance.googleAnalytics.LogEvent("item", "adsBuy", "resurrection", 1);
						}
					}
				});
		}
	}
	
	float CheckShieldAdsTime() {
		// Fraction of the 20-minute cooldown that has passed: 600 seconds gives 0.5 and 1200 gives
		// 1. Callers treat 1 or more as ready.
		return ((float)(DateTime.Now-lastShieldAdsTime).TotalSeconds)/(20f*60f);
	}
	
	float CheckResurrectionAdsTime() {
		return ((float)(DateTime.Now-lastResurrectionAdsTime).TotalSeconds)/(20f*60f);
	}

	void SetInterstitalTimer() {
		// With no stored stamp, the time is set 20 minutes back so the ad is available at once.
		// Here the stamp is only kept in SettingData.Instance, not written with SetSequreString.
		if (string.IsNullOrEmpty(SettingData.Instance.lastShieldVideoAd)) {
			lastShieldAdsTime = DateTime.Now.AddMinutes(-20f);
			
			SettingData.Instance.lastShieldVideoAd = lastShieldAdsTime.ToString("o");
		} else {
			// Stamps are written in the round-trip format, which DateTime.Parse reads under any culture;
			// older stamps were written in the current culture.
			lastShieldAdsTime = DateTime.Parse(SettingData.Instance.lastShieldVideoAd);
		}
		
		if (string.IsNullOrEmpty(SettingData.Instance.lastResurrectionVideoAd)) {
			lastResurrectionAdsTime = DateTime.Now.AddMinutes(-20f);
			
			SettingData.Instance.lastResurrectionVideoAd = lastResurrectionAdsTime.ToString("o");
		} else {
			lastResurrectionAdsTime = DateTime.Parse(SettingData.Instance.lastResurrectionVideoAd);
		}
		
		
	}

	#endregion
	
	
	
	void UpdateUI() {
		// The ten-resurrection control shows resurrection2Cost, which is the price
		// ButtonAct_buyResurrection2 charges.
		sheildCostC.Cost = AppData.Instance.shieldCost;
		resurrection1C.Cost = AppData.Instance.resurrection1Cost;
		resurrection10C.Cost = AppData.Instance.resurrection2Cost;
	
	}
	
	
	
	void PopFx(int type) {
		Transform fx = PoolManagerUtility.Spawn(string.Empty, buyFxPrefab, "UIAnchor");
		fx.localScale = Vector3.one;
		// Type 0 places the effect at the shield button, and any other value places it at the
		// resurrection button.
		fx.position = (type == 0) ? buyShieldFxPos.position : buyResurrectionFxPos.position;
	}
	
	
	public void ButtonAct_buyShield() {
		// ConsumeCost decides the purchase: if it fails, nothing is added and the
		// not-enough-credit dialog gets the price and NotEnoughAction.
		if (DataClass.Instance.userData.ConsumeCost(AppData.Instance.shieldCost)) {
			DataClass.Instance.userData.Shield++;
			SaveDataManager.Instance.SaveUserData();

			PopFx(0);
			
			GameControl.Instance.googleAnalytics.LogEvent("item", "buy", "shield", 1);
		} else {
			NotEnoughCredit.PopNotEnoughDig(AppData.Instance.shieldCost, NotEnoughAction);
		}
	}
	
	public void ButtonAct_buyResurrection1() {
		if (DataClass.Instance.userData.ConsumeCost(AppData.Instance.resurrection1Cost)) {
			DataClass.Instance.userData.Resurrection++;
			SaveDataManager.Instance.SaveUserData();
			
			PopFx(1);
			
			GameControl.Instance.googleAnalytics.LogEvent("item", "buy", "resurrection", 1);
		} else {
			NotEnoughCredit.PopNotEnoughDig(AppData.Instance.resurrection1Cost, NotEnoughAction);
		}
	}
	
	public void ButtonAct_buyResurrection2() {
		if (DataClass.Instance.userData.ConsumeCost(AppData.Instance.resurrection2Cost)) {
			// This pack adds ten resurrections for resurrection2Cost.
			DataClass.Instance.userData.Resurrection+=10;
			SaveDataManager.Instance.SaveUserData();
			
			
			PopFx(1);
			GameControl.Instance.googleAnalytics.LogEvent("item", "buy", "resurrection", 10);
		} else {
			NotEnoughCredit.PopNotEnoughDig(AppData.Instance.resurrection2Cost, NotEnoughAction);
		}
	}
	
	void NotEnoughAction(int selectNum) {
		// Choice 0 of the not-enough-credit dialog closes this panel through GameObjectProvider;
		// other choices leave it open.
		if (selectNum == 0) {
			GameObjectProvider.Instance.QuitObject(gameObject);
		}
	}
	
}
