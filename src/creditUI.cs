/*
 * Top-bar counters for flowers and coins. On enable they jump to the user's current values and
 * subscribe to config changes. A "coin" or "wing" change animates both counters toward the new
 * totals. OnDisable unsubscribes so the handler does not stay attached.
 */
using UnityEngine;

public class CreditUI : MonoBehaviour {

	public DCNumberCounting flowerCount;
	public DCNumberCounting coinCount;

	void OnEnable()
	{
		// Without loaded user data nothing is subscribed or shown.
		if(DataClass.Instance == null ||
		   DataClass.Instance.userData == null)
			return;

		DataClass.Instance.userData.OnConfChange.OnAction += OnConfChange;

		if(flowerCount != null)
		{
			flowerCount.ImmediatlyVal = DataClass.Instance.userData.Wing;
		}
		
		if(coinCount != null)
		{
			coinCount.ImmediatlyVal = DataClass.Instance.userData.Coin;
		}
	}
	
	void OnDisable()
	{
		if(DataClass.Instance == null ||
		   DataClass.Instance.userData == null)
			return;

		DataClass.Instance.userData.OnConfChange.OnAction -= OnConfChange;
	}

	void OnConfChange(string key, int val)
	{
		if(key == "coin" || key == "wing")
			UpdateUI();
	}
	
	void UpdateUI()
	{
		if(flowerCount != null)
		{
			flowerCount.Val = DataClass.Instance.userData.Wing;
		}
		
		if(coinCount != null)
		{
			coinCount.Val = DataClass.Instance.userData.Coin;
		}
	}
}
