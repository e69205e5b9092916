/*
 * Shows a sprite at native size with a message; PopSound later plays the sound Init stored, if one
 * was given.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgMsgText : MonoBehaviour
{
	public Image img;
	public Text msgText;
	
	string popSound;
	
	public void PopSound() {
		if (!string.IsNullOrEmpty(popSound))
			DCUtility.soundPopAtOrigin(popSound, false);
	}
	
	public void Init(Sprite spr, string msg, string soundName = "") {
		
		img.sprite = spr;
		
		
		img.SetNativeSize();
		
		
		
		msgText.text = msg;
		
		popSound = soundName;
	}
}
