/*
 * Applies sortingLayerName to this object's Renderer each time it is enabled.
 */
using UnityEngine;

public class DCCanvasToLayer : MonoBehaviour {
	public CanvasRenderer canvas;
	public string sortingLayerName;

	void Awake () {
		if(canvas == null) {
			canvas = gameObject.GetComponent<CanvasRenderer>();
		}
	}

	void OnEnable () {
		gameObject.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
	}
}
