/*
 * Text-only form of the delayed image toast: after destroyTime seconds of scaled or real time it
 * queues msg and sound with ToasterMessage once, then releases its GameObject.
 */
using UnityEngine;

public class MsgSimpleTextDelayed : MonoBehaviour
{
	public float destroyTime;
	public string msg;
	public string sound;
	
	private float startTime;
	private bool isCompleted = false;
	private bool isRealTime;
	
	//GameObject pool에서 끌 경우 호출
	public void Quit()
	{
		GameObjectProvider.Instance.KillObject(gameObject);
	}
	
	//초기화
	public void Init(float _destroyTime, string _msg, string _sound, bool _isRealTime = false)
	{
		destroyTime = _destroyTime;
		msg = _msg;
		sound = _sound;
		
		isRealTime = _isRealTime;
		
		// The clock restarts here because OnEnable ran during AddComponent while isRealTime was
		// still false.
		isCompleted = false;
		
		if(isRealTime){
			startTime = Time.realtimeSinceStartup;
		}else{
			startTime = Time.time;
		}
	}
	
	void OnEnable()
	{
		isCompleted = false;
		
		if(isRealTime){
			startTime = Time.realtimeSinceStartup;
		}else{
			startTime = Time.time;
		}
	}
	
	void Update()
	{
		if(isCompleted)
			return;
			
		// Each branch compares against the clock that set startTime, so changing the mode needs
		// Init to rebase startTime.
		if((isRealTime && (Time.realtimeSinceStartup - startTime) > destroyTime)
			|| (!isRealTime && (Time.time - startTime) > destroyTime))
		{
			isCompleted = true;
			
			ToasterMessage.Instance.SetSimpleMessage(msg, sound);
				
			Quit();
		}
	}
}
