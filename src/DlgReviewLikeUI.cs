/*
 * Review prompt for a satisfied player. Button 1 closes it with a cancel sound. Button 0 opens the
 * store page, closes the prompt and sets all four review flags in settings to 1.
 */
using UnityEngine;

public class DlgReviewLikeUI : MonoBehaviour {
	

	void OnEnable()
	{
		DCAnimation.Stop(this.gameObject);
	}

	public	void	ButtonActSelect( int selectNum )
	{

		if( selectNum == 1 ){
			GameObjectProvider.Instance.KillObject( this.gameObject );
			DCUtility.SoundPopAtOrigin("cancle");

		}
		else if( selectNum == 0 ){
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.example.flowergame" );
			GameObjectProvider.Instance.KillObject( this.gameObject );
			DCUtility.SoundPopAtOrigin("pop_confirm");
			AllReviewDataSave();
		}
	}
	/// <summary>
	/// Sets all four stage flags together once the player agrees to review.
	/// </summary>
	private	void	AllReviewDataSave()
	{
		SettingData.Instance.ReviewFirst = 1;
		SettingData.Instance.ReviewSecond = 1;
		SettingData.Instance.ReviewThird = 1;
		SettingData.Instance.ReviewFourth = 1;
	}
}
