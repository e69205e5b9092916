/*
 * Swaps a UI Text's font, line spacing and size when the language changes, and restores the
 * authored values for the default language. Awake records the authored font, size and spacing
 * before OnEnable first calls OnLocalize, so they stay available as the fallback. For other
 * languages, each setting comes from the matching opt entry first, then from AppData's data for
 * that language, then from the recorded defaults.
 */
using UnityEngine;

//override language specific config
[System.Serializable]
public class LocalData
{
	public string localCode;
	public Font font;
	public float defaultFontScale;
	public float defaultLineSpacing;
}

public class DCFontReplace : MonoBehaviour {

	public LocalData[] opt;
	public string defaultLanCode = "english";
	private Font defaultFont;
	private float defaultSize;
	private float defaultLineSpace;
	private UnityEngine.UI.Text lbl ;
	

	void Awake () {	
		lbl = gameObject.GetComponent<UnityEngine.UI.Text> ();
		if (lbl == null)
				return;
		defaultFont = lbl.font;
		// With best fit on, the max size is the one that governs the text, so it is recorded as
		// the base size.
		if(lbl.resizeTextForBestFit) {
			defaultSize = lbl.resizeTextMaxSize;
		} else {
			defaultSize = lbl.fontSize;
		}
		defaultLineSpace=lbl.lineSpacing;
	}
	
	void OnEnable () {
		OnLocalize ();
	}
	
	LocalData GetOpt(string localCode) {
		if (opt == null)
			return null;
		for (int i = 0; i < opt.Length; i++) {
			if(opt[i].localCode==localCode)
				return opt[i];
		}
		return null;
	}

	void OnLocalize () {	
		if (lbl == null)
			return;
		if (Localization.language == defaultLanCode) {
			if(defaultFont!=null) {
				lbl.font = defaultFont;
				lbl.lineSpacing = defaultLineSpace;
				if(lbl.resizeTextForBestFit) {
					lbl.resizeTextMaxSize = Mathf.FloorToInt(defaultSize);
				} else {
					lbl.fontSize = Mathf.FloorToInt(defaultSize);
				}
			}
			return;
		}
		AppData app = AppData.Instance;
		if(app==null)
			app = FindObjectOfType<AppData>();
		if(app!=null) {
			LocalData local = null;
			LocalData pre=null;
			if(opt!=null&&opt.Length>0)
				pre = GetOpt(Localization.language);
			
			local = app.GetLocalData(Localization.language);
			// When neither source has data for the language, the label is left as it is.
			if(local!=null||pre!=null) {
				lbl.font = pre!=null&&pre.font!=null?pre.font:local!=null?local.font:defaultFont;
				lbl.lineSpacing=pre!=null&&pre.defaultLineSpacing>0?pre.defaultLineSpacing:local!=null&&local.defaultLineSpacing>0?local.defaultLineSpacing:defaultLineSpace;
				// A scale counts only when above zero. For example, base 30 with scale 0.85 gives
				// 25.5, which floors to 25.
				lbl.fontSize = Mathf.FloorToInt(defaultSize*(pre!=null&&pre.defaultFontScale>0?pre.defaultFontScale:local!=null&&local.defaultFontScale>0?local.defaultFontScale:1.0f));

				if(lbl.resizeTextForBestFit) {
					lbl.resizeTextMaxSize= Mathf.FloorToInt(defaultSize*(pre!=null&&pre.defaultFontScale>0?pre.defaultFontScale:local!=null&&local.defaultFontScale>0?local.defaultFontScale:1.0f));
				}
			}
		}
	}
}
