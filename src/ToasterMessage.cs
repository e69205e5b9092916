using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Toasts wait as children of storeAnchor and are moved one at a time to displayAnchor.
/// </summary>
public class ToasterMessage : MonoBehaviour {
	
	public static ToasterMessage Instance;
	
	public Transform		storeAnchor;	//화면 밖 대기 앵커
	public Transform		displayAnchor;	//화면에 표시될 앵커
	
	public GameObject		simpleMsgObj;
	public GameObject		imgMsgObj;
	
	public Animator			anim;		//팝 애니메이션
	
	public float			delayTime = 2.5f;	//기본 대기시간은 2.5초 
	
	bool					waiting = true;	//대기 신호 
	
	bool isPoped = false;	//표시 중인지 확인 
	
	void Awake()
	{
		// Messages queued during the first half second are kept until WaitTime shows them.
		waiting = true;

		StartCoroutine(WaitTime());
	}

	void OnEnable()
	{
		// Instance is set on enable, so the most recently enabled toaster receives all messages.
		Instance = this;
	}

	//초기화시에 0.5초 대기 시간을 둠(로딩 때 호출이 되어서 보이지 않게 됨)
	IEnumerator WaitTime()
	{
		yield return new WaitForSeconds(0.5f);

		waiting = false;

		if(storeAnchor.childCount > 0)
		{
			// Restarting clears any earlier PopMessage so only one loop drains the queue.
			StopAllCoroutines();
			StartCoroutine(PopMessage());		
		}
	}
	
	//문자에 해당하는 메시지 오브젝트 생성
	public void SetSimpleMessage(string msg, string soundName = "")
	{
		MsgSimpleText obj = Instantiate(simpleMsgObj, storeAnchor.position, Quaternion.identity).GetComponent<MsgSimpleText>();

		obj.Init(msg, soundName);
		
		SetObject(obj.transform);
	}
	
	//문자에 해당하는 메시지 오브젝트 생성
	public void SetSimpleMessage(string msg, float delayTime, bool isRealTime, string soundName = "")
	{
		// The delayed holder is a bare object that calls SetSimpleMessage once its time passes.
		GameObject newobj = new GameObject("newMsg");
		MsgSimpleTextDelayed obj = newobj.AddComponent<MsgSimpleTextDelayed>();

		obj.Init(delayTime, msg, soundName, isRealTime);
	}

	//이미지와 문자에 해당하는 메시지 오브젝트 생성
	public void SetImageMessage(Sprite spr, string msg, string soundName = "")
	{
		ImgMsgText obj = Instantiate(imgMsgObj, storeAnchor.position, Quaternion.identity).GetComponent<ImgMsgText>();

		obj.Init(spr, msg, soundName);
		
		SetObject(obj.transform);
	}
	
	//이미지와 문자에 해당하는 메시지 오브젝트 생성
	public void SetImageMessage(Sprite spr, string msg, float delayTime, bool isRealTime, string soundName = "")
	{
		GameObject newobj = new GameObject("newMsg");
		ImgMsgTextDelayed obj = newobj.AddComponent<ImgMsgTextDelayed>();

		obj.Init(delayTime, spr, msg, soundName, isRealTime);
	}

	//메시지 정보를 보관 스택에 추가 
	public void SetObject(Transform messageObj)
	{
		// At most two toasts wait at once; with two already queued the oldest is dropped before
		// the new one joins.
		if(storeAnchor.childCount > 1)
		{
			DestroyImmediate(storeAnchor.GetChild(0).gameObject);
		}
		
		messageObj.SetParent(storeAnchor);
		messageObj.SetAsLastSibling();
		messageObj.localPosition = Vector3.zero;
		messageObj.localScale = Vector3.one;
		
		// While a pop loop runs it picks up the new child by itself, so no restart is needed.
		if(isPoped == false)
		{
			if(waiting == false)
			{
				gameObject.SetActive(true);
				
				StopAllCoroutines();	
				StartCoroutine(PopMessage());
			}
		}	
	}
	
	//화면에 표시하고 보관 스택에서 제거 
	IEnumerator PopMessage()
	{
		while(storeAnchor.childCount > 0)
		{
			// Drawn last so the toast sits above sibling UI.
			transform.SetAsLastSibling();
			
			//화면에서 제외 
			for (int i = displayAnchor.childCount - 1; i >= 0; i--)
			{
			    Transform child = displayAnchor.GetChild(i);
				Destroy(child.gameObject);
			}
			
			//가장 상단의 항목을 화면으로 
			Transform toast = storeAnchor.GetChild(0);
			toast.SetParent(displayAnchor);
			toast.localPosition = Vector3.zero;
			toast.localScale = Vector3.one;
			
			isPoped = true;
			
			anim.Play("pop", 0, 0);
			
			toast.SendMessage("PopSound", SendMessageOptions.DontRequireReceiver);
			
			// Each queued toast stays up at least one real second before the next replaces it.
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1.0f));
		}
		
		// Cleared before the final wait, so a message arriving now restarts the loop and cancels
		// this clear-out.
		isPoped = false;

		// The last toast stays delayTime real seconds, 2.5 by default, before removal.
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delayTime));
		

		//화면에서 제외 
		for (int i = displayAnchor.childCount - 1; i >= 0; i--)
		{
			Transform child = displayAnchor.GetChild(i);
			Destroy(child.gameObject);
		}
	}
}
