/*
 * Tracks the Player-tagged object's PlaneManager HP event and sets the lerped gauge to hp over
 * max, resetting it to full each time the UI is enabled.
 */
using UnityEngine;

/// <summary>
/// Plane H.P gauge UI.
/// </summary>
public class PlaneHPGaugeUI : MonoBehaviour
{
	private PlaneManager playerMg;
	
	public DCGaugeLerpAnim gaugeLerpImg;

	void OnEnable()
	{
		if (playerMg == null)
		{
			GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
			playerMg = playerObj.GetComponent<PlaneManager>();
		}
		playerMg.OnPlayerHPChange.OnAction += PlayerHPChange;
		gaugeLerpImg.Val = 1;
	}
	
	void OnDisable()
	{
		if (playerMg != null)
		{
			playerMg.OnPlayerHPChange.OnAction -= PlayerHPChange;
		}
	}
	
	void PlayerHPChange(int max, int hp)
	{
		float val = 0;
		// A max of zero or less leaves the gauge at 0 instead of dividing.
		if (max > 0)
			val = (float)hp/max;

		gaugeLerpImg.Val = val;
	}
}
