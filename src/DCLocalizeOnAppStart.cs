using UnityEngine;
using UnityEngine.UI;
 
/// <summary>
/// Localizes a Text or TextMesh in the language chosen at app start.
/// </summary>
public class DCLocalizeOnAppStart : MonoBehaviour
{
	public string key;
	bool mStarted = false;
	
    // Localize the widget on enable, but only if it has been started already.
    void OnEnable ()
    {
		string langCode = SettingData.GetLanCodeAtAppStart();
		Localization.language = langCode;
		
        if (mStarted) OnLocalize();
    }
    
    // Localize the widget on start
    void Start ()
    {
        mStarted = true;
        OnLocalize();
    }

    // Determine the value and execute the change
    void OnLocalize ()
    {
		// With no key set, the current label text is used as the key; when both a Text and a
		// TextMesh exist, the TextMesh text wins.
		if(string.IsNullOrEmpty(key)) {
			Text label = GetComponent<Text>();
			if (label != null) key = label.text;
			
			TextMesh textMesh = GetComponent<TextMesh>();
			if(textMesh != null) key = textMesh.text;
		}
		
        // Determine the value to use for localization
        // Forward the value to the underlying label
		if(!string.IsNullOrEmpty(key)) {
        	value = Localization.Get(key);
		}
    }
	
	/// <summary>
    /// Localization text value.
    /// </summary>
	
    public string value
    {
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
				Text label = GetComponent<Text>();
				TextMesh textMesh = GetComponent<TextMesh>();
				
				if(label != null) label.text = value;
				if(textMesh != null) textMesh.text = value;
			}
		}
	}
}
