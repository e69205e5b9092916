/*
 * Immediate-mode test panel that shows the screen size and dpi, then stacks buttons that call the
 * AdmobHandler singleton for banner, interstitial and reward video ads. Each button sits one
 * button height plus 10 pixels below the one before.
 */
using UnityEngine;

public class PuchaseTestButton : MonoBehaviour
{
	public GoogleAnalyticsV3 googleAnalytics;

	private Rect rect;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		GUI.skin.label.fontSize = 30;
		rect.x = 20f;
		// Integer division: a 1080-pixel-high screen starts at y 108, with buttons 72 pixels high.
		rect.y = Screen.height / 10;
		rect.width = (float)Screen.width * 0.3f;
		rect.height = (float)Screen.height * 0.1f * 2f / 3f;
		GUI.Label(rect, "screen : " + Screen.width + ":" + Screen.height + "," + Screen.dpi);
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "show Banner"))
		{
			AdmobHandler.Instance.ShowBanner();
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "show Banner"))
		{
			// This second button shows the bottom banner.
			AdmobHandler.Instance.ShowBannerBottom();
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "hide Banner"))
		{
			AdmobHandler.Instance.HideAllBanner();
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "Request NativeAdView"))
		{
			// Requests an interstitial. The button below it shows one, so a request comes first.
			AdmobHandler.Instance.RequestInterstitial();
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "show Banner"))
		{
			AdmobHandler.Instance.ShowInterstitial();
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "Request reward"))
		{
			AdmobHandler.Instance.RequestRewardVideo();
		}
		rect.y += rect.height + 10f;
		if (GUI.Button(rect, "ShowRewardVideo"))
		{
			// The reward video is shown with a null argument.
			AdmobHandler.Instance.ShowRewardVideo(null);
		}
	}
}
