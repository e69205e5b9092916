/*
 * A DCTab variant that marks the selected tab by scaling its object to activateScle and the others
 * to deactivateScale. The change is either instant or a 0.1 second iTween ease.
 */
using UnityEngine;

public class DCTabScaleSelect : DCTab
{

	public GameObject[] tabs; 
	public Vector3 activateScle;
	public Vector3 deactivateScale;
	public bool animateSelect;

	public override int GetTabLength ()
	{

		tabLength = tabs.Length;
		return tabLength;
	}
	
	public override void ActivateEntity (int num)
	{
		if (animateSelect) {

			// Stopping any running tween on the object first keeps a quick reselect from fighting
			// the previous scale animation.
			iTween.Stop (tabs [num]);
			iTween.ScaleTo (tabs [num], iTween.Hash ("scale", activateScle, "time", 0.1f, "easetype", iTween.EaseType.easeInOutSine));

		} else {
			tabs [num].transform.localScale = activateScle;
		}
	}
	
	public override void DeactivateEntity (int num)
	{
		if (animateSelect) {
			iTween.Stop (tabs [num]);
			iTween.ScaleTo (tabs [num], iTween.Hash ("scale", deactivateScale, "time", 0.1f, "easetype", iTween.EaseType.easeInOutSine));

		} else {
			tabs [num].transform.localScale = deactivateScale;
		}
	}
	
	
}
