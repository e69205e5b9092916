/*
 * Language picker dialog. While it is open, all banners are hidden, each button is labelled with
 * its localized language name, and a selection mark sits on the current language's button.
 * Choosing a code stores it in settings, applies it to localization, saves it and moves the mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgLanguage : MonoBehaviour {
	
	public GameObject[] langButton;
	public GameObject selectMark;

	/// <summary>
	/// The order must match langButton, because button i shows and selects langStr[i].
	/// </summary>
	string[] langStr = new string[14]{ "english", "korean", "japanese", "german", "russian", "vietnamese", "spanish", "italian", "indonesia", "simplified", "traditional", "thai", "portuguese" , "french"};

	void OnEnable()
	{
		AdmobHandler.Instance.HideAllBanner();
		UpdateTextUI();
		SelectUI();
	}
	
	void OnDisable()
	{
		AdmobHandler.Instance.ShowBanner();
	}

	void	SelectUI()
	{
		string lang = SettingData.Instance.language;
		// A stored language that is not in the list falls back to index 0, english.
		int selected = 0;
		for( int i = 0 ; i < langStr.Length ; i++)
			if( langStr[i] == lang )
			{
				selected = i;
				break;
			}

		// The mark is reparented onto the chosen button, so it moves with that button.
		selectMark.transform.SetParent( langButton[selected].transform );
		selectMark.transform.Reset();
	}
	void	UpdateTextUI()
	{
		for( int i =  0 ;i < langStr.Length ; i++)
		{
			Text txt = langButton[i].transform.Find("Text").GetComponent<Text>();
			txt.text = Localization.Get( langStr[i] );
		}
	}

	public	void ButtonAct_Lan( string code )
	{
		SettingData.Instance.language = code;
		Localization.language = code;
		SettingData.Instance.SaveSetting();
		SelectUI();
	}
}
