/*
 * Reassigns the transform's local scale to itself every frame.
 */
using UnityEngine;

[AddComponentMenu("ValtaLix/anim/scaleFix")]
public class DCLocalScaleFix : MonoBehaviour {
	
	private Transform myTransform;

	void
	Awake()
	{
		myTransform = transform;
	}
	
	private void 
	Update() 
	{
		myTransform.localScale = myTransform.localScale;
	}
}
