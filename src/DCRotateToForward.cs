/*
 * Turns rotAnchor to face along the object's recent travel, using a ring buffer of the last
 * frameCount world positions.
 */
using UnityEngine;

public class DCRotateToForward : MonoBehaviour {

	private Transform myTransform;

	public Transform rotAnchor;

	public Vector3 upward;

	private Vector3[] oldPos;
	public int frameCount = 5;
	private int readPoint;

	public void Awake() {
		myTransform = transform;

		oldPos = new Vector3[frameCount];
		for (int i = 0; i < frameCount; i++)
		{
			oldPos[i] = transform.position;
		}
	}

	void OnEnable()
	{
		readPoint = 0;
		for (int i = 0; i < frameCount; i++)
		{
			oldPos[i] = transform.position;
		}
	}

	private Vector3 GetOldPos(int count)
	{
		if (count < 0)
			count = 0;
		return oldPos[count % frameCount];
	}

	private void SetOldPos(int count, Vector3 pos)
	{
		if (count < 0)
			count = 0;
		oldPos[count % frameCount] = pos;
	}


	private void 
	Update() 
	{
		if (myTransform == null) {
			return;
		}
		
		// Looks past the current position by the distance moved since frameCount-1 frames ago:
		// with frameCount 5 at readPoint 10, slot 6 mod 5 = 1 was written at readPoint 6.
		rotAnchor.LookAt(myTransform.position * 2 - GetOldPos(readPoint - frameCount + 1), upward);
		
		SetOldPos(readPoint, myTransform.position);
		
		readPoint ++;
	}
}
