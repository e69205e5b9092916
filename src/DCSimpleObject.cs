/*
 * Quit always deactivates immediately, ignoring isQuitUsingCoroutine, and Startup plays any
 * attached Animation.
 */
using UnityEngine;

public class DCSimpleObject : DCObject {
	
	public override void Quit() {
		gameObject.SetActive(false);
	}
	
	public override void Startup() {
		gameObject.SetActive(true);
		if(gameObject.GetComponent<Animation>() != null)
			gameObject.GetComponent<Animation>().Play();
	}
}
