/*
 * Hides every banner while the dialog is open and shows the banner again when it closes.
 */
using UnityEngine;

public class DlgCredit : MonoBehaviour {

	void OnEnable()
	{
		AdmobHandler.Instance.HideAllBanner();
	}
	
	void OnDisable()
	{
		AdmobHandler.Instance.ShowBanner();
	}
}
