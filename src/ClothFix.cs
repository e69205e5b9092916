/*
 * Keeps this object's Cloth disabled while Time.timeScale is below 0.1 and enabled otherwise,
 * writing the flag only when it differs.
 */
using UnityEngine;

public class ClothFix : MonoBehaviour {
	private void Update () {
		if(Time.timeScale < 0.1f) {
			if(GetComponent<Cloth>().enabled == true) {
				GetComponent<Cloth>().enabled = false;
			}
		} else {
			if(GetComponent<Cloth>().enabled == false) {
				GetComponent<Cloth>().enabled = true;
			}
		}
	}
}
