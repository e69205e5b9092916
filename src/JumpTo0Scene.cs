/*
 * Loads build scene 0 when StartFlag has not been set yet.
 */
using UnityEngine;

public class JumpTo0Scene : MonoBehaviour
{
	void Awake()
	{
		if(!StartFlag.isStart) {
			Application.LoadLevel(0);
		}
	}
}
