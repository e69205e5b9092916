/*
 * Toast body with text and an optional sound, played by ToasterMessage through SendMessage when
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgSimpleText : MonoBehaviour
{
	public Text msgText;
	
	string popSound = "";
	
	public void PopSound()
	{
		if(!string.IsNullOrEmpty(popSound))
			DCUtility.soundPopAtOrigin(popSound, false);
	}
	
	public void Init(string msg, string soundName = "")
	{
		msgText.text = msg;

		popSound = soundName;
	}
}
