/*
 * Exit confirmation dialog that shows a rectangle banner ad while enabled and hides it when
 * disabled. When adLoaded is set, Update copies the native ad's main image and headline into the
 * dialog, then clears the flag so the copy happens once per load. Button 0 quits the application
 * after a half-second wait animation. Any other button clears the game's exit-menu flag and
 * destroys the dialog.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class DlgExitUI : MonoBehaviour {
	public const string NATIVE_AD_TEMPLATE_1 = "L003";
	private bool adLoaded;
	private CustomNativeTemplateAd customNativeTemplateAd;
	private AdLoader adLoader;
	
	public Image adView;
	public Text con;

	void OnEnable()
	{
		DCAnimation.Stop(this.gameObject);
		AdmobHandler.Instance.ShowBannerRectangle();
	}
	
	void OnDisable()
	{
		// Checks that the ad handler singleton still exists before hiding the banner when the
		// dialog is disabled.
		if(AdmobHandler.Instance != null)
		{
			AdmobHandler.Instance.HideBannerRectangle();
		} 
	}

	
	void Update()
	{
		if (adLoaded)
		{
			Debug.Log("adLoaded!");
			Texture2D mainImage = customNativeTemplateAd.GetTexture2D("MainImage");
			string  headline = customNativeTemplateAd.GetText("Headline");
			// The sprite covers the whole texture, with its pivot at the bottom-left corner and
			// 100 pixels per unit.
			Rect rect = new Rect(0, 0,  mainImage.width,  mainImage.height);
			
			adView.sprite = Sprite.Create(mainImage, rect, new Vector2(0, 0), 100f);
			con.text =  headline;
			
			
			string templateId = customNativeTemplateAd.GetCustomTemplateId();
			
			
			if(templateId == NATIVE_AD_TEMPLATE_1)
			{
				
			} 
			
			adLoaded = false;
		}
	}

	public	void	ButtonActSelect( int selectNum )
	{
		if( selectNum == 0 ) {
			DCAnimation.AddWaitAnim(gameObject, 0.5f, delegate(){
				Application.Quit();
			});
		}
		else {
			GameControl.Instance.exitMenuIsPop = false;
			GameObjectProvider.Instance.KillObject( this.gameObject );
		}
	}
}
