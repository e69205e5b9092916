/*
 * On click, sends eventName to an FSM found through GameObjectProvider by fsmObjName and to
 * fsmObj, so both get it when both are set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class DCButtonToEvent : DCButtonToAction {
	
	public PlayMakerFSM fsmObj;
	public string fsmObjName;
	public string eventName;
	
	public override void ButtonAct()
	{
		
		if (!string.IsNullOrEmpty(fsmObjName)){
			
			PlayMakerFSM fsm=GameObjectProvider.Instance.GetFSM(fsmObjName);
			fsm.SendEvent(eventName);
			
		}
		
		if (fsmObj!=null){
		
			fsmObj.SendEvent(eventName);
		
		}
	}
}
