/*
 * Overrides ButtonAct with an empty body, so a click does nothing.
 */
using UnityEngine;


public class DCButtonToInitGame : DCButtonToAction {


	public override void ButtonAct()
	{
	
	}
}
