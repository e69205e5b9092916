/*
 * Does the same language-driven font swap as the UI Text version, but for a TextMesh and for the
 * font only. Each time the font changes, the MeshRenderer's shared material is set to that font's
 * material, since a TextMesh draws its glyphs through its renderer's material.
 */
using UnityEngine;

public class DCFontReplaceTextMesh : MonoBehaviour {
	
	public LocalData[] opt;
	public string defaultLanCode = "english";
	private Font defaultFont;
	private float defaultSize;
	private float defaultLineSpace;
	private TextMesh lbl ;
	
	
	void Awake () {	
		lbl = gameObject.GetComponent<TextMesh> ();
		defaultFont = lbl.font;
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
				GetComponent<MeshRenderer>().sharedMaterial = defaultFont.material;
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
			// The font comes from the opt entry when it has one, else from AppData's data, else
			// from the recorded default.
			if(local!=null||pre!=null) {
				lbl.font = pre!=null&&pre.font!=null?pre.font:local!=null?local.font:defaultFont;
				GetComponent<MeshRenderer>().sharedMaterial = lbl.font.material;
			}
		}
	}
}
