/*
 * Moves the object back and forth along x between -5 and 5, taking 2π seconds per cycle, and logs
 * every 2D trigger it enters.
 */
using UnityEngine;

public class TriggerTest : MonoBehaviour
{
	private void Update()
	{
		transform.position = new Vector3(5f * Mathf.Cos(Time.time), 0f, 0f);
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		Debug.Log("OnTriggerEnter2D" + c.name);
	}
}
