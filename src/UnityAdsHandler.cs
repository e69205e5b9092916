/*
 * Shows a rewarded Unity Ads video and reports the outcome to a caller-supplied callback as (code,
 * rewarded): code 0 with false when no ad is ready, code 1 with true only when the ad finished. A
 * short delay coroutine keeps a second show from starting while one is pending, and each request
 * replaces the stored callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHandler : MonoBehaviour {
	public static UnityAdsHandler Instance;
	
	bool isProcessing = false;
	Action<int, bool> rewardAction;

	void Awake()
	{
		if( Instance != null || StartFlag.isStart == false ) {
			Destroy( gameObject );
		}
		else {
			Instance = this;
		}
	}

	public void ShowRewardedAd( Action<int, bool> handler = null ) {
		rewardAction = handler;
		if( Advertisement.IsReady( "rewardedVideoZone" ) ) {
			if( isProcessing == false ) {
				var options = new ShowOptions { resultCallback = HandleShowResult };
				StartCoroutine( WaitVideo(options) );
			}
		}
		else {
			if( rewardAction != null ) {
				rewardAction( 0, false );
			}
		}
	}

	IEnumerator WaitVideo( ShowOptions options ) {
		isProcessing = true;
		// isProcessing stays true only during this 0.2-second wait.
		yield return new WaitForSeconds( 0.2f );
		Advertisement.Show( "rewardedVideoZone", options );
		isProcessing = false;
    }

    void HandleShowResult(ShowResult result)
    {
		bool adResult = false;
		switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
				adResult = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
				adResult = false;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
				adResult = false;
                break;
        }
		if (rewardAction != null) {
			rewardAction( 1, adResult );
		}
    }
}
