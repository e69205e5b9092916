/*
 * On click, opens url with Application.OpenURL, or url_ios instead when running on the iPhone
 * player.
 */
using UnityEngine;

public class DCButtonToOpenURL : DCButtonToAction {

	public string url;
	public string url_ios;

	public override void ButtonAct()
	{
		
		string targetURL=string.Empty;
		
		targetURL=url;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			targetURL=url_ios;
	
		
		
		Application.OpenURL(targetURL);
	
	}
}
