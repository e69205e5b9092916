// Stands in for the Vungle SDK's static Vungle class: nothing is shown; once initialised an ad is
// always available and is reported as watched to the end.
using System;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
	public bool WasCallToActionClicked { get; set; }
	public bool IsCompletedView { get; set; }
	public double TimeWatched { get; set; }
	public double TotalDuration { get; set; }
}

public static class Vungle
{
	const double VideoSeconds = 15;
	static bool initialized;

	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;
	public static event Action<string> onLogEvent;

	public static void init(string androidAppId, string iosAppId, string winAppId = "")
	{
		initialized = true;
		onLogEvent?.Invoke("initialised with app id " + androidAppId);
		adPlayableEvent?.Invoke(true);
	}

	public static bool isAdvertAvailable() => initialized;

	public static void playAd(bool incentivized = false, string user = "", int orientation = 6)
	{
		if (!initialized)
		{
			onLogEvent?.Invoke("playAd before init");
			return;
		}
		Debug.Log("[Vungle] " + (incentivized ? "incentivized " : "") + "video watched to the end");
		onAdStartedEvent?.Invoke();
		onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = VideoSeconds, TotalDuration = VideoSeconds });
	}
}
