// Stands in for the Google Analytics plugin's GoogleAnalyticsV3 component: sessions and events
// are logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() => Debug.Log("[Analytics] session start");
	public void StopSession() => Debug.Log("[Analytics] session stop");
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
		Debug.Log("[Analytics] event " + eventCategory + "/" + eventAction + "/" + eventLabel + " = " + value);
}
