// Stands in for the Google Mobile Ads (AdMob) plugin, GoogleMobileAds.Api: nothing is shown.
// Requests load at once (OnAdLoaded); banners and interstitials are logged; a rewarded video is
// reported as watched to the end (OnAdOpening, OnAdStarted, OnAdRewarded, OnAdClosed).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, Center }

	public class AdSize
	{
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);
		public static readonly AdSize SmartBanner = new AdSize(0, 0);
		public int Width { get; }
		public int Height { get; }
		public AdSize(int width, int height) { Width = width; Height = height; }
		public override string ToString() => this == SmartBanner ? "smart banner" : Width + "x" + Height;
	}

	public class AdRequest
	{
		AdRequest() { }
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class Reward : EventArgs { }

	public class BannerView
	{
		readonly string what;
		public event EventHandler<EventArgs> OnAdLoaded;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			what = "[AdMob] banner " + adSize + " at " + position + " (" + adUnitId + ")";
		}

		public void LoadAd(AdRequest request)
		{
			// The load completes and OnAdLoaded fires before LoadAd returns here, whereas the
			// AdMob plugin loads over the network and raises its events later.
			Debug.Log(what + " loaded, shown");
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show() => Debug.Log(what + " shown");
		public void Hide() => Debug.Log(what + " hidden");
		public void Destroy() => Debug.Log(what + " destroyed");
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("[AdMob] interstitial " + adUnitId + " shown and closed");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() => loaded = false;
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		string adUnitId;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;

		RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => adUnitId != null;

		public void Show()
		{
			if (adUnitId == null)
				return;
			Debug.Log("[AdMob] rewarded video " + adUnitId + " watched to the end");
			adUnitId = null;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			// This Reward carries no type or amount; the plugin's Reward has Type and Amount set
			// from the ad unit.
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>A custom native ad of a template; this stand-in loads none, so it has no assets.</summary>
	public class CustomNativeTemplateAd
	{
		readonly string templateId;
		internal CustomNativeTemplateAd(string templateId) { this.templateId = templateId; }
		public string GetCustomTemplateId() => templateId;
		public string GetText(string key) => null;
		public Texture2D GetTexture2D(string key) => null;
	}

	/// <summary>Named by the game only as a field type.</summary>
	public class AdLoader { }
}
