/*
 * Shop actions for flowers (Wing), coins and ad removal. Flower packs and ad removal go through
 * PurchaseHandler inside a coroutine guarded by isProcessing. A callback with an empty id, or a
 * failed one, shows a failure toast. On success the code credits flowers and saves; if the banner
 * flag is still 0, it also sets the flag to 1 and destroys the banner. Coin packs are paid for
 * with flowers through ConsumeCost, and a not-enough-flowers dialog opens when that fails.
 */
using UnityEngine;
using System.Collections;

public class CheatUI : MonoBehaviour {

    /// <summary>
    /// Blocks flower and ad-removal requests while it is true. It is cleared right after the
    /// purchase request is issued, not when the callback runs.
    /// </summary>
    bool isProcessing;

    public void ButtonAct_Flower(int num)
    {
        // The pack index maps to a flower amount. Any other index leaves 0, so nothing is bought.
        int getFlower = 0;
        switch(num)
        {
            case 0: getFlower = 20; break;
            case 1: getFlower = 110; break;
            case 2: getFlower = 240; break;
            case 3: getFlower = 780; break;
        }

        if(getFlower > 0 && !isProcessing)
        {
            StartCoroutine(BuyFlower(num, getFlower));
        }
    }

    IEnumerator BuyFlower(int num, int add)
    {
        isProcessing = true;

        yield return new WaitForSeconds(0.2f);

        // The amount credited comes from the button table, not from the purchase callback.
        PurchaseHandler.Instance.BuyFlower(num, (id, success) => {
            if(string.IsNullOrEmpty(id))
            {
                ToasterMessage.Instance.SetSimpleMessage(Localization.Get("inappNO"), "help_bt");
            }
            else if(success)
            {
                DataClass.Instance.userData.Wing += add;
                SaveDataManager.Instance.SaveUserData();
                // The localized text holds a format slot that receives the amount.
                ToasterMessage.Instance.SetSimpleMessage(string.Format("+" + Localization.Get("flowers"), add), "help_bt");

                // Any successful purchase also turns off banner ads, which means saving a second
                // time for the flag.
                if(DataClass.Instance.userData.banner == 0)
                {
                    DataClass.Instance.userData.banner = 1;
                    SaveDataManager.Instance.SaveUserData();
                    AdmobHandler.Instance.DestroyBanner();
                }
            }
            else
            {
                ToasterMessage.Instance.SetSimpleMessage(Localization.Get("inappNO"), "help_bt");
            }
        });

        isProcessing = false;
    }

    public void ButtonAct_Coin(int num)
    {
        int getCoin = 0;
        // cost stays null for unknown indices, but getCoin is then 0, so ConsumeCost is never
        // reached.
        DCCost cost = null;
        switch(num)
        {
            case 0: getCoin = 10000; cost = new DCCost(DCCostType.flower, 50); break;
            case 1: getCoin = 25000; cost = new DCCost(DCCostType.flower, 110); break;
            case 2: getCoin = 40000; cost = new DCCost(DCCostType.flower, 175); break;
        }

        if(getCoin > 0)
        {
            // Coins are granted only when ConsumeCost returns true.
            if(DataClass.Instance.userData.ConsumeCost(cost))
            {
                DataClass.Instance.userData.Coin += getCoin;
                SaveDataManager.Instance.SaveUserData();
                ToasterMessage.Instance.SetSimpleMessage(string.Format("+" + Localization.Get("coins"), getCoin), "help_bt");
            }
            else
            {
                // The dialog has a single OK button and no callback.
                Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();
                dlg.Init(string.Empty, SpriteProvider.Instance.GetSprite("flower"), Localization.Get("notEnoughFlower"), Localization.Get("ok"), null, null, false, "pop_confirm", "cancle");
            }
        }
    }

    public void ButtonAct_NoAds()
    {
        if(!isProcessing)
            StartCoroutine(BuyNoAds());
    }

    IEnumerator BuyNoAds()
    {
        isProcessing = true;

        yield return new WaitForSeconds(0.2f);

        PurchaseHandler.Instance.BuyNoAds((id, success) => {
            if(string.IsNullOrEmpty(id))
            {
                ToasterMessage.Instance.SetSimpleMessage(Localization.Get("inappNO"), "help_bt");
            }
            else if(success)
            {
                // Ad removal also grants 50 flowers on top.
                DataClass.Instance.userData.Wing += 50;
                SaveDataManager.Instance.SaveUserData();
                ToasterMessage.Instance.SetSimpleMessage(string.Format(Localization.Get("notAds") + " +" + Localization.Get("flowers"), 50), "help_bt");

                if(DataClass.Instance.userData.banner == 0)
                {
                    DataClass.Instance.userData.banner = 1;
                    SaveDataManager.Instance.SaveUserData();
                    AdmobHandler.Instance.DestroyBanner();
                }
            }
            else
            {
                ToasterMessage.Instance.SetSimpleMessage(Localization.Get("inappNO"), "help_bt");
            }
        });

        isProcessing = false;
    }
}
