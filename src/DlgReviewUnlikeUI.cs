/*
 * Review prompt for a dissatisfied player. Button 1 only closes it. Button 0 opens an email
 * through the utility helper and then closes the prompt.
 */
using UnityEngine;

public class DlgReviewUnlikeUI : MonoBehaviour {
	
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
			DCUtility.SendEmail();
			GameObjectProvider.Instance.KillObject( this.gameObject );
			DCUtility.SoundPopAtOrigin("pop_confirm");

		}
	}
}
