/*
 * Component that deactivates its own GameObject when TurnOff is called.
 */
using UnityEngine;

public class DCObjectTurn : MonoBehaviour
{
	public void TurnOff()
	{
		gameObject.SetActive(false);
	}
}
