/*
 * Joins the localized strings of several keys with linkString and writes the result to the
 * object's Text and/or TextMesh. It refreshes on Start and on each later enable.
 */
using UnityEngine;

public class DCLocalizeLink : MonoBehaviour
{
	public string[] key;
	[TextArea]
	public string linkString;

	bool mStarted = false;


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
		if (key != null && key.Length>0)
		{
			string value = string.Empty;
			for(int i=0; i< key.Length; i++)
			{
				value += Localization.Get(key[i]);
				// The separator goes only between entries, so three keys yield two separators.
				if(i < key.Length-1)
				{
					value += linkString;
				}
			}
			UnityEngine.UI.Text lbl = GetComponent<UnityEngine.UI.Text>();
			TextMesh textMesh = GetComponent<TextMesh>();
			if(lbl != null)
			{

				lbl.text = value;
			}
			if(textMesh != null){
				textMesh.text = value;
			}

		}
	}
}
