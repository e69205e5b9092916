/*
 * Sends a named message to target without requiring a receiver, then plays a fixed sound through
 * DCUtility.
 */
using UnityEngine;

public class DCSendMessage : MonoBehaviour {
	
	public GameObject target;
	
	public void
	SendMessageToTarget(string msg)
	{
		target.SendMessage(msg, SendMessageOptions.DontRequireReceiver);

		DCUtility.soundPopAtOrigin("aircraft_view", false);
	}
}
