/*
 * Runs the shop's free gift, which can be claimed once per 60 minutes, and fills in store prices.
 * OnEnable loads the last gift time from SettingData, then Update refreshes a fill gauge and a
 * countdown once per timeCheckInterval. Claiming stores a new time, and the dialog callback adds 3
 * Wing and saves. When userData.banner is 0, the callback then shows an interstitial after a short
 * wait.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class ShopUI : MonoBehaviour
{
    public GameObject noAdsButton;

	public Text[] inAppPriceText;
	
	
	public Image shopInterstitalTimeGauge;
	bool isGiftActived;

	public Animator timeMarkAnimator;
	
	void OnEnable() {
		if (DataClass.Instance==null || DataClass.Instance.userData==null  || SettingData.Instance==null) {
			isStart = false;
			return;
		}
		
		isStart = true;
		isGiftActived = false;
		SetInterstitalTimer();
		UpdateGauge();
		// Starting from the current time makes the first Update tick run at once.
		lastUpdateTime = Time.time;

        noAdsButton.SetActive(!AppData.Instance.banner);



		// Expects at least four price labels and four entries in PurchaseHandler.price.
		for (int i=0; i<4; i++) {
			
			inAppPriceText[i].text = PurchaseHandler.Instance.price[i];
		}
	}
	
	void SetInterstitalTimer() {
		if (string.IsNullOrEmpty(SettingData.Instance.lastShopInterstitalAd)) {
			lastInterstitalShowTime = DateTime.Now.AddMinutes(-60);
			
			SettingData.Instance.lastShopInterstitalAd = lastInterstitalShowTime.ToString("o");
		} else {
			lastInterstitalShowTime = DateTime.Parse(SettingData.Instance.lastShopInterstitalAd);
		}
	}

	float UpdateInterstitialTimeGauge() {
		// Fraction of the hour that has passed: 30 minutes gives 0.5, and 1 or more means the gift
		// is ready and the gauge is full.
		return (float)(DateTime.Now-lastInterstitalShowTime).TotalSeconds/(60f*60f);
	}
	
	void UpdateGauge() {
		//Gauge
		shopInterstitalTimeGauge.fillAmount = UpdateInterstitialTimeGauge();
		
		// isGiftActived records which animation is playing, so "wait" or "active" restarts only
		// when the gauge crosses 1, not on every tick.
		if (shopInterstitalTimeGauge.fillAmount < 1 && isGiftActived== true) {
			isGiftActived = false;
			
			timeMarkAnimator.Play("wait", 0, 0);
			
		} else if (shopInterstitalTimeGauge.fillAmount >= 1  && isGiftActived == false) {

			isGiftActived = true;
			
			timeMarkAnimator.Play("active", 0, 0);
			
		}
	}
	
	bool isStart;
	float lastUpdateTime;
	public float timeCheckInterval = 1.0f;
	
	void Update() {
		if (isStart == false) return;
		
		if (Time.time >= lastUpdateTime) {
			lastUpdateTime += timeCheckInterval;
			
			UpdateGauge();
			
			ActiveAdButton();
		}
		
	}
	
	#region Interstitial
	
	DateTime lastInterstitalShowTime;
	
	public Text timeText;
	public GameObject costObj;

	void ActiveAdButton() {
		if (UpdateInterstitialTimeGauge() < 1) {
			costObj.SetActive(false);
			timeText.gameObject.SetActive(true);
		} else {
			costObj.SetActive(true);
			timeText.gameObject.SetActive(false);
		}

		TimeSpan ts = lastInterstitalShowTime.AddMinutes(60.0d) - DateTime.Now.AddSeconds(-1.0d);
		timeText.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
	}
	
	bool isProcessing;
	
	public void ButtonAct_GetInterstitalAd() {
		if (UpdateInterstitialTimeGauge() < 1) {
			return;
		}
		
		AdmobHandler.Instance.HideAllBanner();
		
		// The time is stamped and saved before the reward, so a second tap fails the gauge check.
		lastInterstitalShowTime = DateTime.Now;
		
		//Save
		SettingData.Instance.lastShopInterstitalAd = lastInterstitalShowTime.ToString("o");
		SettingData.SetSequreString("lastShopInterstitalAd", SettingData.Instance.lastShopInterstitalAd, SettingData.Instance.enter);
		
		ActiveAdButton();
		
		
		DlgItemGet dlg = PrefabProvider.Instance.InstancePrefab("dlg-itemGet-flower", null, "UIAnchorOver")
			.GetComponent<DlgItemGet>();
		dlg.Init(3, delegate() {
			DataClass.Instance.userData.Wing+=3;
			SaveDataManager.Instance.SaveUserData();
			
			
			// isProcessing stops a second WaitVideo from starting while one is still in its
			// 0.2-second wait.
			if (DataClass.Instance.userData.banner == 0 && !isProcessing) {
				StartCoroutine(WaitVideo());
			}
			
			
		});
	}
	
	IEnumerator WaitVideo() {
		isProcessing = true;
		yield return new WaitForSeconds(0.2f);
		AdmobHandler.Instance.ShowInterstitialGift();
        AdmobHandler.Instance.ShowBanner();
		isProcessing = false;
	}
	
	#endregion
}
