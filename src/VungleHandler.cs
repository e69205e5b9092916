using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Same callback contract as UnityAdsHandler: 0 with false when no ad is available, 1 with the
/// completed-view flag after playback.
/// </summary>
public class VungleHandler : MonoBehaviour {
	public static VungleHandler Instance;

	bool isProcessing = false;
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
		// Handlers are added with +=, so each further call of initializeEventHandlers would report
		// every finished ad once more.
		initializeEventHandlers();
	}

	void Update()
	{
		
	}

	public void ShowRewardedAd( Action<int, bool> handler = null ) {
		rewardAction = handler;
		if( Vungle.isAdvertAvailable() ) {
			if( isProcessing == false ) {
				StartCoroutine( WaitVideo() );
			}
		}
		else {
			if( rewardAction != null ) {
				rewardAction( 0, false );
			}
		}
	}

	IEnumerator WaitVideo() {
		isProcessing = true;
		// The flag is cleared as soon as playAd returns, so it only blocks repeat requests during
		// this 0.2 s wait.
		yield return new WaitForSeconds( 0.2f );
		Vungle.playAd(false, string.Empty, 6);
		isProcessing = false;
    }

	public void initializeEventHandlers()
	{
		Vungle.init("YOUR_VUNGLE_APP_ID", "Test_iOS", "vungleTest");

		// Event that happens when the ad starts. Use this to pause animations or sound.
		Vungle.onAdStartedEvent += () =>
		{
			Debug.Log("Ad event is starting!  Pause your game  animation or sound here.");
		};

		// Event that happens when an ad has finished
		Vungle.onAdFinishedEvent += (args) =>
		{
			Debug.Log("Ad finished - watched time:" + args.TimeWatched + ", total duration:" + args.TotalDuration + ", was call to action clicked:" + args.WasCallToActionClicked + ", is completed view:" + args.IsCompletedView);
			// Check args.IsCompletedView property before awarding users who completed the ad
			if( rewardAction != null ) {
				rewardAction( 1, args.IsCompletedView );
			}
		};

		// Event that happens when an ad's playable state changes
		Vungle.adPlayableEvent += (adPlayable) =>
		{
			Debug.Log("Ad's playable state has been changed! Now: " + adPlayable);
		};
		
		// this is for debugging and will write to your console
		Vungle.onLogEvent += (log) =>
		{
			Debug.Log("Log: " + log);
		};
    }
}
