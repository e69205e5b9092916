/*
 * Compact dodge summary that shows the icon of the highest-grade gem in the inventory and the
 * dodge probability of the last ship. It redraws on any inventory change and on a "lastship"
 * player change. It subscribes in OnEnable and unsubscribes in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class DodgeItemSimpleSlot : MonoBehaviour {

	public Sprite[] gemSprite;
	public PercentText dodgeChangeText;

	public Image gemImage;

	void OnEnable()
	{
		if(DataClass.Instance == null ||
		   DataClass.Instance.userData == null)
			return;

		DataClass.Instance.userData.OnInventoryChange.OnAction += OnInventoryChange;
		DataClass.Instance.userData.OnPlayerChange.OnAction += OnPlayerChange;

		UpdateUI();
	}
	
	void OnDisable()
	{
		if(DataClass.Instance == null ||
		   DataClass.Instance.userData == null)
			return;

		DataClass.Instance.userData.OnInventoryChange.OnAction -= OnInventoryChange;
		DataClass.Instance.userData.OnPlayerChange.OnAction -= OnPlayerChange;
	}

	void OnPlayerChange(string key, int val)
	{
		if(key == "lastship")
			UpdateUI();
	}

	void OnInventoryChange(int index, string key, int val)
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		int maxGrade = GetMaxGradeItem();
		gemImage.sprite = gemSprite[maxGrade];
		gemImage.SetNativeSize();

		// Lastship minus one is passed as the ship index for the probability lookup.
		dodgeChangeText.Val = DataClass.Instance.GetDodgeProbablity(DataClass.Instance.userData.Lastship -1);
	}

	int GetMaxGradeItem()
	{
		// Grade 0 stands for an empty slot, so an empty inventory shows gemSprite[0].
		int maxGrade = 0;

		// Scans a fixed eight slots, so gemSprite needs an entry for every grade ItemID2Number can
		// return.
		for(int i=0; i<8; i++)
		{
			int grade = DCConst.ItemID2Number(DataClass.Instance.userData.inventoryData[i].Slot);
			if(grade > maxGrade)
				maxGrade = grade;
		}
		return maxGrade;
	}
}
