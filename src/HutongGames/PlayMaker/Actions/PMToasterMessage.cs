/*
 * PlayMaker action that shows a simple toast, localized from key when asked, then finishes
 * immediately.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GameObject")]
	public class PMToasterMessage : FsmStateAction
	{
		public string key;
		public bool localize;
		
		public override void OnEnter()
		{
			ToasterMessage.Instance.SetSimpleMessage(localize ? Localization.Get(key) : key , string.Empty);
			Finish();
		}
	}
}
