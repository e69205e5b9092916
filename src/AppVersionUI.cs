/*
 * Writes "VER" plus the build version into a text label each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppVersionUI : MonoBehaviour {

	public Text versionText;

	void OnEnable()
	{
		versionText.text = string.Format("VER {0}", Application.version);
	}
}
