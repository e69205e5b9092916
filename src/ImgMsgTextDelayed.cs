/*
 * Waits destroyTime seconds of scaled or real time, then passes its sprite, text and sound to
 * ToasterMessage as an image toast and releases its own GameObject through GameObjectProvider.
 */
using UnityEngine;

public class ImgMsgTextDelayed : MonoBehaviour
{
	public float destroyTime;
	public Sprite spr;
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
	public void Init(float _destroyTime, Sprite _spr, string _msg, string _sound, bool _isRealTime = false)
	{
		destroyTime = _destroyTime;
		spr = _spr;
		msg = _msg;
		sound = _sound;
		
		isRealTime = _isRealTime;

		// Init restarts the clock because OnEnable already ran during AddComponent, before
		// isRealTime was known.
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
		// isCompleted stops the toast being queued twice before the object is actually released.
		if(isCompleted)
			return;
			
		if((isRealTime && (Time.realtimeSinceStartup - startTime) > destroyTime)
			|| (!isRealTime && (Time.time - startTime) > destroyTime))
		{
			isCompleted = true;
			
			ToasterMessage.Instance.SetImageMessage(spr, msg, sound);
				
			Quit();
		}
	}
}
