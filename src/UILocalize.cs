/*
 * Puts the result of Localization.Get(key) into an attached UI Text and/or TextMesh. It runs at
 * Start and on every later enable, also in edit mode.
 */
using UnityEngine;
[AddComponentMenu("NGUI/UI/Localize")]
[ExecuteInEditMode]
public class UILocalize : MonoBehaviour
{
	public string value
	{
		set
		{
			// A null or empty lookup result leaves the existing text unchanged.
			if (!string.IsNullOrEmpty(value))
			{
				var text = GetComponent<UnityEngine.UI.Text>();
				var textMesh = GetComponent<TextMesh>();

				if (text != null) text.text = value;
				if (textMesh != null) textMesh.text = value;
			}
		}
	}
	public string key;

	/// <summary>
	/// OnEnable runs before Start, so this flag keeps enabling from localizing before Start has
	/// run.
	/// </summary>
	bool mStarted = false;

	void OnEnable()
	{
		if (mStarted) OnLocalize();
	}

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	void OnLocalize()
	{
		// An empty key falls back to the current text. TextMesh is read second, so it wins when
		// both components exist.
		if (string.IsNullOrEmpty(key))
		{
			var text = GetComponent<UnityEngine.UI.Text>();
			if (text != null) key = text.text;
			var textMesh = GetComponent<TextMesh>();
			if (textMesh != null) key = textMesh.text;
		}
		
		if (!string.IsNullOrEmpty(key))
		{
			value = Localization.Get(key);
		}
	}
}
