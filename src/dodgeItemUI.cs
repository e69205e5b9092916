/*
 * Dodge gem inventory panel. It draws each slot's gem with a grade-dependent background and shows
 * the total dodge bonus. The player can buy a gem into the first empty slot, or destroy a selected
 * gem after confirming. The selection is kept in currentSelectGem and mirrored to gemSelect.
 * Removing a gem shifts the later gems, up to index 5, one slot left. Buying spends the item's
 * cost through ConsumeCost, or opens the not-enough-credit dialog when that fails.
 */
using UnityEngine;
using UnityEngine.UI;

public class DodgeItemUI : MonoBehaviour {

	public Sprite[] gemSprite;
	public Sprite[] gemBgSprite;

	public Image[] gemImage;
	public Image[] gemBGImage;

	public DCSelect gemSelect;

	public GameObject removeBtn;

	public GameObject buyFxPrefab;
	public GameObject destroyGreenFxPrefab;

	public GameObject destroyRedFxPrefab;

	/// <summary>
	/// -1 means no slot is selected, and ButtonAct_Remove returns early in that case.
	/// </summary>
	int currentSelectGem = -1;

	public PercentText dodgeBonusText;

	void OnEnable()
	{
		if(DataClass.Instance == null ||
		   DataClass.Instance.userData == null)
			return;

		currentSelectGem = -1;
		gemSelect.Select(-1, false);

		UpdateSlot();
	}

	public void ButtonAct_SelectSlot(int num)
	{
		currentSelectGem = num;
		gemSelect.Select(num);
	}

	public void ButtonAct_Remove()
	{
		if(currentSelectGem < 0)
			return;

		int grade = DCConst.ItemID2Number(DataClass.Instance.userData.inventoryData[currentSelectGem].Slot);
		if(grade == 0)
			return;

		Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
		// RemoveGem is passed as the dialog callback and receives the chosen button, where 0 is
		// yes.
		dlg.Init(string.Empty, gemSprite[grade], Localization.Get("destroyGemDesc"), Localization.Get("yes"), Localization.Get("no"), RemoveGem, false, "pop_yes", "pop_no");
	}

	public void RemoveGem(int selectNum)
	{
		// Any answer other than yes leaves the gem in place.
		if(selectNum != 0)
			return;

		int grade = DCConst.ItemID2Number(DataClass.Instance.userData.inventoryData[currentSelectGem].Slot);
		if(currentSelectGem < 0 || grade == 0)
			return;

		// Grades below 4 crack with the green effect, higher grades with the red one.
		Transform fx = PoolManagerUtility.Spawn(string.Empty, grade<4?destroyGreenFxPrefab:destroyRedFxPrefab, "UIAnchor");
		fx.localScale = Vector3.one;
		fx.position = gemImage[currentSelectGem].transform.position ;

		// Example: removing slot 2 copies slots 3, 4 and 5 into 2, 3 and 4, then slot 5 is
		// emptied.
		if(currentSelectGem < 5)
		{
			for(int i=currentSelectGem; i<5; i++)
			{
				DataClass.Instance.userData.inventoryData[i].Slot = DataClass.Instance.userData.inventoryData[i+1].Slot;
			}
		}

		DataClass.Instance.userData.inventoryData[5].Slot = 0;

		DCUtility.soundPopAtOrigin("crack", false);

		currentSelectGem = -1;
		gemSelect.Select(-1, false);
		UpdateSlot();
	}

	void UpdateSlot()
	{
		for(int i=0; i<DCConst.maxDodgeItem; i++)
		{
			int grade = DCConst.ItemID2Number(DataClass.Instance.userData.inventoryData[i].Slot);
			gemImage[i].sprite = gemSprite[grade];
			gemImage[i].SetNativeSize();
			if(grade > 0)
			{
				gemBGImage[i].gameObject.SetActive(true);
				// Background sprite 0 serves grades 1 to 3, and sprite 1 serves grade 4 and up.
				gemBGImage[i].sprite = gemBgSprite[grade<4?0:1];
				gemBGImage[i].SetNativeSize();
			}
			else
			{
				gemBGImage[i].gameObject.SetActive(false);
			}
		}

		dodgeBonusText.Val = DataClass.Instance.userData.GetDodgeBonus();
	}

	/// <summary>
	/// Returns the lowest empty slot index, or -1 when every slot holds a gem.
	/// </summary>
	int GetLastBlankSlot()
	{
		for(int i=0; i<DCConst.maxDodgeItem; i++)
		{
			if(DataClass.Instance.userData.inventoryData[i].Slot == 0)
				return i;
		}

		return -1;
	}

	public void ButtonAct_BuyDodgeItem(int num)
	{
		int lastSlot = GetLastBlankSlot();
		if(lastSlot == -1)
		{
			ToasterMessage.Instance.SetImageMessage(SpriteProvider.Instance.GetSprite("icon-warning"), Localization.Get("NotEnoughSlot"), "help_bt");
			return;
		}

		if(DataClass.Instance.userData.ConsumeCost(AppData.Instance.dodgeItemData[num].cost))
		{
			Transform fx = PoolManagerUtility.Spawn(string.Empty, buyFxPrefab, "UIAnchor");
			fx.localScale = Vector3.one;
			fx.position = gemImage[lastSlot].transform.position ;

			// The button index is zero-based while item numbers start at 1, so num+1 is converted
			// to an item id.
			DataClass.Instance.userData.inventoryData[lastSlot].Slot = DCConst.Number2ItemID(num+1);
			UpdateSlot();

			GameControl.Instance.googleAnalytics.LogEvent("item", "buy", "dodge" + (num + 1), 1);
		}
		else
		{
			// NotEnoughAction closes this panel when the dialog's first button is chosen.
			NotEnoughCredit.PopNotEnoughDig(AppData.Instance.dodgeItemData[num].cost, NotEnoughAction);
		}
	}

	void NotEnoughAction(int selectNum)
	{
		if(selectNum == 0)
		{
			GameObjectProvider.Instance.QuitObject(this.gameObject);
		}
	}

	public void ButtonAct_Help()
	{
	}
}
