using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob banners (top, bottom, and the rectangle of the exit dialog), interstitials (the normal
/// one and the shop's gift one) and a rewarded video. Banners and the normal interstitial stay
/// hidden once the player owns no-ads (userData.banner). The rewarded video reports back like
/// UnityAdsHandler: (0, false) when no ad is ready, (1, rewarded) after it closed.
/// </summary>
public class AdmobHandler : MonoBehaviour {
	public static AdmobHandler Instance;

	const string bannerId = "YOUR_ADMOB_BANNER_ID";
	const string rectangleId = "YOUR_ADMOB_RECTANGLE_ID";
	const string interstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
	const string interstitialGiftId = "YOUR_ADMOB_INTERSTITIAL_GIFT_ID";
	const string rewardVideoId = "YOUR_ADMOB_REWARD_VIDEO_ID";

	BannerView bannerTop;
	BannerView bannerBottom;
	BannerView bannerRectangle;
	InterstitialAd interstitial;
	InterstitialAd interstitialGift;

	bool isProcessing = false;
	bool isRewarded;
	Action<int, bool> rewardAction;

	void Awake()
	{
		// Only the first instance is kept, and none at all unless StartFlag.isStart is set.
		if( Instance != null || StartFlag.isStart == false ) {
			Destroy( gameObject );
		}
		else {
			Instance = this;
		}
	}

	void Start()
	{
		RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewarded;
		RewardBasedVideoAd.Instance.OnAdClosed += HandleRewardClosed;
		RequestRewardVideo();
	}

	bool IsNoAds {
		get { return DataClass.Instance != null && DataClass.Instance.userData != null && DataClass.Instance.userData.banner != 0; }
	}

	static AdRequest NewRequest() {
		return new AdRequest.Builder().Build();
	}

	/// <summary>
	/// A banner shows itself when it has loaded.
	/// </summary>
	static BannerView LoadBanner(string id, AdSize size, AdPosition position) {
		BannerView banner = new BannerView(id, size, position);
		banner.LoadAd(NewRequest());
		return banner;
	}

	public void ShowBanner() {
		if (IsNoAds)
			return;
		if (bannerBottom != null)
			bannerBottom.Hide();
		if (bannerTop == null)
			bannerTop = LoadBanner(bannerId, AdSize.SmartBanner, AdPosition.Top);
		else
			bannerTop.Show();
	}

	public void ShowBannerBottom() {
		if (IsNoAds)
			return;
		if (bannerTop != null)
			bannerTop.Hide();
		if (bannerBottom == null)
			bannerBottom = LoadBanner(bannerId, AdSize.SmartBanner, AdPosition.Bottom);
		else
			bannerBottom.Show();
	}

	public void ShowBannerRectangle() {
		if (IsNoAds)
			return;
		if (bannerRectangle == null)
			bannerRectangle = LoadBanner(rectangleId, AdSize.MediumRectangle, AdPosition.Center);
		else
			bannerRectangle.Show();
	}

	public void HideBannerRectangle() {
		if (bannerRectangle != null)
			bannerRectangle.Hide();
	}

	public void HideAllBanner() {
		if (bannerTop != null)
			bannerTop.Hide();
		if (bannerBottom != null)
			bannerBottom.Hide();
		HideBannerRectangle();
	}

	/// <summary>
	/// Drops every banner, after no-ads was bought.
	/// </summary>
	public void DestroyBanner() {
		if (bannerTop != null)
			bannerTop.Destroy();
		if (bannerBottom != null)
			bannerBottom.Destroy();
		if (bannerRectangle != null)
			bannerRectangle.Destroy();
		bannerTop = bannerBottom = bannerRectangle = null;
	}

	/// <summary>
	/// Loads the top banner hidden, so that ShowBanner shows it at once.
	/// </summary>
	public void PreloadingBanner() {
		if (IsNoAds || bannerTop != null)
			return;
		bannerTop = LoadBanner(bannerId, AdSize.SmartBanner, AdPosition.Top);
		bannerTop.Hide();
	}

	/// <summary>
	/// An interstitial is shown once; a closed one is replaced by a new request.
	/// </summary>
	InterstitialAd LoadInterstitial(InterstitialAd old, string id) {
		if (old != null)
			old.Destroy();
		InterstitialAd ad = new InterstitialAd(id);
		ad.LoadAd(NewRequest());
		return ad;
	}

	void ShowInterstitialAd(InterstitialAd ad) {
		// Showing sends the app to the background; GameControl ignores that one return.
		GameControl.adPause = true;
		ad.Show();
	}

	public void RequestInterstitial() {
		interstitial = LoadInterstitial(interstitial, interstitialId);
		interstitial.OnAdClosed += delegate(object sender, EventArgs args) { RequestInterstitial(); };
	}

	/// <summary>
	/// Shows the loaded interstitial; when none is ready, only requests one.
	/// </summary>
	public void ShowInterstitial() {
		if (IsNoAds)
			return;
		if (interstitial != null && interstitial.IsLoaded())
			ShowInterstitialAd(interstitial);
		else
			RequestInterstitial();
	}

	public void RequestInterstitialGift() {
		interstitialGift = LoadInterstitial(interstitialGift, interstitialGiftId);
		interstitialGift.OnAdClosed += delegate(object sender, EventArgs args) { RequestInterstitialGift(); };
	}

	/// <summary>
	/// The shop's hourly gift; ShopUI checks no-ads itself.
	/// </summary>
	public void ShowInterstitialGift() {
		if (interstitialGift != null && interstitialGift.IsLoaded())
			ShowInterstitialAd(interstitialGift);
		else
			RequestInterstitialGift();
	}

	public void RequestRewardVideo() {
		RewardBasedVideoAd.Instance.LoadAd(NewRequest(), rewardVideoId);
	}

	public void ShowRewardVideo(Action<int, bool> handler) {
		rewardAction = handler;
		if (RewardBasedVideoAd.Instance.IsLoaded()) {
			if (isProcessing == false) {
				StartCoroutine(WaitVideo());
			}
		}
		else {
			RequestRewardVideo();
			// Code 0 means no ad was ready, so finished is always false.
			if (rewardAction != null) {
				rewardAction(0, false);
			}
		}
	}

	IEnumerator WaitVideo() {
		isProcessing = true;
		// The flag is cleared as soon as Show returns, so it only blocks repeat requests during
		// this 0.2 s wait.
		yield return new WaitForSeconds(0.2f);
		isRewarded = false;
		GameControl.adPause = true;
		RewardBasedVideoAd.Instance.Show();
		isProcessing = false;
	}

	void HandleRewarded(object sender, Reward args) {
		isRewarded = true;
	}

	/// <summary>
	/// Code 1 means the video ran; finished is true only when it paid its reward. The next video
	/// is requested at once.
	/// </summary>
	void HandleRewardClosed(object sender, EventArgs args) {
		if (rewardAction != null) {
			rewardAction(1, isRewarded);
		}
		RequestRewardVideo();
	}
}
