/*
 * Marks this object to survive scene loads; options destroy it when StartFlag is unset or when
 * another object shares its tag.
 */
using UnityEngine;

public class DCPersist : MonoBehaviour
{
	public bool killInNotStartScene = false;
	public bool removeThisIfSameTagExist = false;
	
	void Awake()
	{
		if(!StartFlag.isStart && killInNotStartScene) {
			Destroy(gameObject);
			return;
		}

		if(removeThisIfSameTagExist) {
			GameObject[] sameTagObjects = GameObject.FindGameObjectsWithTag(tag);
			// This object is itself among the results, so more than one means another object has
			// the same tag.
			if(sameTagObjects != null && sameTagObjects.Length > 1) {
				Destroy(gameObject);
			}
		}
		
		DontDestroyOnLoad(gameObject);
	}
}
