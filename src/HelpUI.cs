/*
 * Selects the help tab that matches the player's control side setting whenever the help is shown.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour
{
	public DCTab btnTab;
	
	void OnEnable()
	{
		btnTab.TabSelect(SettingData.Instance.controlSideType);
	}

	private void BackEvent()
	{
		GameObjectProvider.Instance.QuitObject(gameObject);
	}
}
