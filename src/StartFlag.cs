/*
 * Static flag set by the first instance and cleared on quit; any later instance destroys itself.
 */
using UnityEngine;

public class StartFlag : MonoBehaviour
{
	public static bool _isStart = false;
	
	public static bool isStart {
		get {
			return _isStart;
		}
		
		set {
			_isStart = value;
		}
	}
	
	
void Awake()
	{
		if(!isStart) {
			isStart = true;
		} else {
			Destroy(gameObject);
		}
	}
	
	void OnApplicationQuit()
	{
		isStart = false;
	}
}
