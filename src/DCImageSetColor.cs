/*
 * Sets a UI Image to startColor on each enable, and also every frame when everyFrame is set.
 */
using UnityEngine;

public class DCImageSetColor : MonoBehaviour {
	
	public UnityEngine.UI.Image img;

	public Color startColor;

	public bool everyFrame;

	void OnEnable() {

		if (img == null)
			img = gameObject.GetComponent<UnityEngine.UI.Image>();
		img.color = startColor;
	}

	void Update() {
		if (everyFrame)
			img.color = startColor;
	}
}
