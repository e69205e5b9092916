/*
 * Routes exit-dialog button codes. Code 0 leaves the current game, 1 and 10 close the dialog (only
 * 1 plays a sound), and 2 opens help in place of the dialog.
 */
using UnityEngine;

public class DlgExitInGame : MonoBehaviour {

	
	public 	void	ButtonActSelect( int selectNum )
	{
		switch(selectNum)
		{
			case (0):
				GameControl.Instance.fsm.SendEvent("EXITGAME");
				// Adds this session's play time to the lifetime total kept in settings.
				SettingData.Instance.TotalPlayTime += DataClass.Instance.gameData.PlayTime;
				DCUtility.soundPopAtOrigin("pop_no", false);
			break;
			case (1): 
				GameObjectProvider.Instance.QuitObject(this.gameObject);
				DCUtility.soundPopAtOrigin("pop_yes", false);
			break;

			case (10):
				GameObjectProvider.Instance.QuitObject(this.gameObject);
			break;

			case (2):
				GameObjectProvider.Instance.StartupObject("helpUI");
				GameObjectProvider.Instance.QuitObject(this.gameObject);
				DCUtility.soundPopAtOrigin("help_bt", false);
			break;
		}
	}
}
