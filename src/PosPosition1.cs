/*
 * Places this object at the corner made by the larger x of the two targets and the y of the other
 * target, recomputed every frame. World z is always 0.
 */
using UnityEngine;

public class PosPosition1 : MonoBehaviour
{
	public int id;

	public Transform targetStart;

	public Transform targetEnd;

	private Transform tf;

	private void Start()
	{
		tf = GetComponent<Transform>();
	}

	private void Update()
	{
		Vector3 position = Vector3.zero;
		// If targetStart is further right, x comes from targetStart and y from targetEnd.
		// Otherwise x comes from targetEnd and y from targetStart.
		if (targetStart.position.x > targetEnd.position.x)
		{
			position.x = targetStart.position.x;
			position.y = targetEnd.position.y;
		}
		else
		{
			position.x = targetEnd.position.x;
			position.y = targetStart.position.y;
		}
		tf.position = position;
	}
}
