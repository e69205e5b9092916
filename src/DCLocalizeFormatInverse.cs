/*
 * Works like DCLocalizeFormat with the roles swapped: the localized string is the format, and
 * argString fills it.
 */
using UnityEngine;

public class DCLocalizeFormatInverse : MonoBehaviour
{
	public string key;
	public string argString;

	bool mStarted = false;


	public string value { set {
			// For example, localized "Score: {0}" with argString "120" gives "Score: 120". An
			// empty argString shows the localized string unchanged.
			if (!string.IsNullOrEmpty(value))
			{
				UnityEngine.UI.Text lbl = GetComponent<UnityEngine.UI.Text>();
				TextMesh textMesh = GetComponent<TextMesh>();
				if(lbl != null){
					if(!string.IsNullOrEmpty(argString)){
						lbl.text = string.Format(value, argString);
					}else{
						lbl.text = value;
					}
				}
				if(textMesh != null){
					if(!string.IsNullOrEmpty(argString)){
						textMesh.text = string.Format(value, argString);
					}else{
						textMesh.text = value;
					}
				}
				
			}
		} }	

	void OnEnable ()
	{
		// The first enable is skipped because Start handles it.
		if (mStarted) OnLocalize();
	}

	void Start ()
	{
		mStarted = true;
		OnLocalize ();
	}

	void OnLocalize ()
	{

		// An empty key is filled once from the current text, with TextMesh taking precedence, and
		// reused afterwards.
		if (string.IsNullOrEmpty(key))
		{
			UnityEngine.UI.Text lbl = GetComponent<UnityEngine.UI.Text>();
			if (lbl != null)
			{
				key = lbl.text;
			}
			TextMesh textMesh = GetComponent<TextMesh>();
			if (textMesh != null)
			{
				key = textMesh.text;
			}
			
		}
		if (!string.IsNullOrEmpty(key))
		{
			value = Localization.Get(key);
		}
	}
}
