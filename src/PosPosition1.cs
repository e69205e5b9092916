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
		Vector3 zero = Vector3.zero;
		if (targetStart.position.x > targetEnd.position.x)
		{
			zero.x = targetStart.position.x;
			zero.y = targetEnd.position.y;
		}
		else
		{
			zero.x = targetEnd.position.x;
			zero.y = targetStart.position.y;
		}
		tf.position = new Vector3(zero.x, zero.y, zero.z);
	}
}
