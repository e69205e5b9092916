/*
 * Shows a dialogue telling the player they lack flowers or coins, with a shop button and a no
 * button. The caller's callback is kept in a static field and is called with the pressed button's
 * index before the dialogue's own handling. Index 0 also opens the shop through the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class NotEnoughCredit
{
    public static Action<int> selectAction;

    public static void PopNotEnoughDig(DCCost cost, Action<int> selAction = null)
    {
        PopNotEnoughDig(cost.type, selAction);
    }

    public static void PopNotEnoughDig(DCCostType costType, Action<int> selAction = null)
    {
        Dialogue dlg;

        // Each call replaces the shared callback, and the button handler reads the field when a
        // button is pressed, not when the dialogue opened.
        selectAction = selAction;


        dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchorOver").GetComponent<Dialogue>();

        if (costType == DCCostType.flower)
        {
            dlg.Init(string.Empty, SpriteProvider.Instance.GetSprite("flower"),
                     Localization.Get("notEnoughFlower"),
                     Localization.Get("gotoShop"), Localization.Get("no"),
                     (int buttonIndex) =>
            {
                if (selectAction != null)
                {
                    selectAction(buttonIndex);
                }

                if (buttonIndex == 0)
                {
                    GameObjectProvider.Instance.GetObject("mainMenu").GetComponent<MainMenuUI>().ButtonToShop();
                }

                return;
            }, false, "pop_yes", "pop_no");
        }
        else
        {
            dlg.Init(string.Empty, SpriteProvider.Instance.GetSprite("coin"),
                     Localization.Get("notEnoughCoin"),
                     Localization.Get("gotoShop"), Localization.Get("no"),
                     (int buttonIndex) =>
            {
                if (selectAction != null)
                {
                    selectAction(buttonIndex);
                }

                if (buttonIndex == 0)
                {
                    GameObjectProvider.Instance.GetObject("mainMenu").GetComponent<MainMenuUI>().ButtonToShop();
                }
                return;
            }, false, "pop_yes", "pop_no");
        }
    }
}
