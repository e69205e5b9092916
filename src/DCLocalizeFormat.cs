/*
 * Shows a localized string inserted into formatString on the same object's UI Text and/or
 * TextMesh.
 */
using UnityEngine;

public class DCLocalizeFormat : MonoBehaviour
{
	public string key;
	public string formatString;
	
	/// <summary>
	/// Start does the first refresh, so OnEnable refreshes only on later enables.
	/// </summary>
	bool mStarted = false;

	public string value { set {
			// Null or empty input leaves the text unchanged. For example, formatString "Lv. {0}"
			// with value "Ten" shows "Lv. Ten".
			if (!string.IsNullOrEmpty(value))
			{
				UnityEngine.UI.Text lbl = GetComponent<UnityEngine.UI.Text>();
				TextMesh textMesh = GetComponent<TextMesh>();
				if(lbl != null){
					if(!string.IsNullOrEmpty(formatString)){
						lbl.text = string.Format(formatString, value);
					}else{
						lbl.text = value;
					}
				}
				if(textMesh != null){
					if(!string.IsNullOrEmpty(formatString)){
						textMesh.text = string.Format(formatString, value);
					}else{
						textMesh.text = value;
					}
				}
				
			}
		} }	

	void OnEnable ()
	{
		if (mStarted) OnLocalize();
	}

	void Start ()
	{
		mStarted = true;
		OnLocalize ();
	}

	void OnLocalize ()
	{

		// With no key set, the current text becomes the key and is kept for later calls. A
		// TextMesh's text wins over a Text's when both exist.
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
