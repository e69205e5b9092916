/*
 * Tests the menu shop, SP pack, shield and revive panel and gem panel against a fresh scene,
 * pressing their button methods and checking the user's balances, saved conf values, toasts and
 * dialogs. The constructor resets the scene and starts the menu, so each test gets a new UserData.
 * Shop, Protect and Gems wire each panel's fields by hand and return the objects to drive. Dialog
 * answers go through Press, where 0 accepts and 1 declines, as the asserts after each press show.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static MenuScene;

/// <summary>The shop, the SP pack, shields, revives and gems.</summary>
public class ShopTests
{
	/// <summary>
	/// The UserData from MenuScene.Start. Tests set its currencies directly before acting, then
	/// read them back to check the outcome.
	/// </summary>
	readonly UserData user;

	public ShopTests() { Scene.Fresh(); user = MenuScene.Start(); }

	static (ShopUI, CheatUI) Shop()
	{
		// Four price slots, one for each of the four price texts the shop is given below.
		Scene.Add<PurchaseHandler>("purchase", p => p.price = new string[4]);
		// Stepping once here runs the handler's Start, so the prices are in place before ShopUI
		// starts and reads them.
		Engine.Step(0.02f); // the store answers at the handler's Start, before the shop is opened
		var shop = Scene.Add<ShopUI>("shop", s =>
		{
			(s.noAdsButton, s.inAppPriceText) = (new GameObject("noAds"), Enumerable.Range(0, 4).Select(i => Ui<Text>()).ToArray());
			(s.shopInterstitalTimeGauge, s.timeMarkAnimator, s.timeText, s.costObj) = (Ui<Image>(), Ui<Animator>(), Ui<Text>(), new GameObject("cost"));
		});
		// CheatUI supplies the flower and coin buttons the purchase test presses.
		return (shop, Scene.Add<CheatUI>("cheat"));
	}

	[Fact]
	public void ShopPricesComeFromTheStoreAndAFlowerPackNeedsPayment()
	{
		var (shop, cheat) = Shop();
		Assert.Equal(new[] { "$0.99", "$1.99", "$2.99", "$3.99" }, shop.inAppPriceText.Select(t => t.text));
		Assert.True(shop.noAdsButton.activeSelf);

		// No purchase has been approved, so the store declines: no flowers, no banner change, and
		// an inappNO toast.
		cheat.ButtonAct_Flower(1);
		Scene.Run(0.3f);
		Assert.Equal((0, 0), (user.Wing, user.banner));
		Assert.Contains(Loc("inappNO"), Toasts());

		// The approval covers a single purchase, as the third attempt below shows by leaving the
		// flowers at 110.
		StandardPurchasingModule.ApproveNextPurchase();
		cheat.ButtonAct_Flower(1);
		Scene.Run(0.3f);
		Assert.Equal((110, 1), (user.Wing, user.banner)); // a paid pack also ends the banner
		// Saved reads the stored conf values, so the purchase is checked in saved data as well as
		// in memory.
		Assert.Equal((110, 1), (Saved("conf", "wing"), Saved("conf", "banner")));
		Assert.Contains("+110 flowers", Toasts());

		cheat.ButtonAct_Flower(3); // the approval was for one purchase
		Scene.Run(0.3f);
		Assert.Equal(110, user.Wing);

		// flowers buy coins
		cheat.ButtonAct_Coin(0);
		// Two trades of coin pack 0 take 110 flowers to 10 and coins from 0 to 20000, so each
		// trade costs 50 flowers for 10000 coins.
		cheat.ButtonAct_Coin(0);
		Assert.Equal((20000, 10, 20000), (user.Coin, user.Wing, Saved("conf", "coin")));
		Assert.Contains("+10000 coins", Toasts());
		// Pack 2 costs more than the 10 flowers left. A notEnoughFlower dialog opens and both
		// balances stay the same.
		cheat.ButtonAct_Coin(2);
		Assert.Equal(Loc("notEnoughFlower"), Shown());
		Assert.Equal((20000, 10), (user.Coin, user.Wing));
		// No step of the test logged an error.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HourlyGiftGivesThreeWingsThenWaitsOutItsCooldown()
	{
		var (shop, _) = Shop();
		Scene.Run(0.1f);
		// With no claim time stored, the gauge is full, the mark is in its active state and the
		// cost object shows.
		Assert.Equal((1f, "active"), (shop.shopInterstitalTimeGauge.fillAmount, shop.timeMarkAnimator.stateName));
		Assert.True(shop.costObj.activeSelf);

		// The claim opens a "+3" dialog. The three wings arrive only once it is accepted.
		shop.ButtonAct_GetInterstitalAd();
		Assert.Equal("+3", Shown());
		Press(0);
		Assert.Equal((3, 3), (user.Wing, Saved("conf", "wing")));
		Scene.Run(1f);
		Assert.Equal("wait", shop.timeMarkAnimator.stateName);
		Assert.True(shop.shopInterstitalTimeGauge.fillAmount < 0.01f);
		// One second into the hour-long wait, the timer reads 00:59:5x, or still 01:00:00 if less
		// than a second has counted.
		Assert.Matches("^(00:59:5\\d|01:00:00)$", shop.timeText.text);

		// During the cooldown the button opens no dialog at all.
		shop.ButtonAct_GetInterstitalAd();
		Assert.Empty(Dialogs());
		// the time was saved: a restart still waits
		shop.gameObject.SetActive(false);
		// Reloading settings while the panel is off and then enabling it still shows the wait, so
		// the claim time was read from saved data.
		SettingData.Instance.LoadSetting();
		shop.gameObject.SetActive(true);
		Scene.Run(0.1f);
		Assert.Equal("wait", shop.timeMarkAnimator.stateName);

		shop.gameObject.SetActive(false);
		// The stamp is written with DateTime.ToString in the current culture, 60 minutes back, so
		// the cooldown has just run out when the panel is enabled again.
		SettingData.Instance.lastShopInterstitalAd = DateTime.Now.AddMinutes(-60).ToString(); // an hour on
		shop.gameObject.SetActive(true);
		Scene.Run(0.1f);
		Assert.Equal("active", shop.timeMarkAnimator.stateName);
		shop.ButtonAct_GetInterstitalAd();
		Assert.Single(Dialogs());
	}

	[Fact]
	public void SpPackRaisesTheTurboLevelUpToThree()
	{
		// Starting from 70 wings, two packs at 30 each leave 10.
		user.Wing = 70; // a pack costs 30
		// The gauge lights one slot per power level, so level 1 shows only the first slot.
		var sp = Scene.Add<SpPackUI>("spPack", s => s.spPack = Scene.Add<SlotGaugeUI>("gauge", g => g.slots = Objects(3)));
		Assert.Equal(new[] { true, false, false }, sp.spPack.slots.Select(o => o.activeSelf));

		sp.ButtonAct_Buy();
		// This panel's dialogs open under UIAnchor, so Shown, Dialogs and Press are given that
		// parent.
		Assert.Equal(Loc("buySpPack"), Shown("UIAnchor"));
		Assert.Equal("30", Dialogs("UIAnchor").Last().GetComponent<DialogueCost>().costControl.amountText.text);
		Press(0, "UIAnchor");
		Assert.Equal((2, 40), (user.Powerlevel, user.Wing));
		Assert.Equal(new[] { true, true, false }, sp.spPack.slots.Select(o => o.activeSelf));

		sp.ButtonAct_Buy();
		Press(1, "UIAnchor"); // no
		sp.ButtonAct_Buy();
		// Escape is held for one engine step and then released, and the run lets the closing
		// dialog finish.
		Engine.SetKey(KeyCode.Escape, true); // the back key closes the dialog as no
		Engine.Step(0.02f);
		Engine.SetKey(KeyCode.Escape, false);
		Scene.Run(0.3f);
		Assert.Empty(Dialogs("UIAnchor"));
		Assert.Equal((2, 40), (user.Powerlevel, user.Wing));

		sp.ButtonAct_Buy();
		Press(0, "UIAnchor");
		// The second accepted buy reaches level 3 and spends 40 - 30 = 10 wings.
		Assert.Equal((3, 10), (user.Powerlevel, user.Wing));
		// At level 3 all three slots are lit, so no dialog opens and a NotEnoughSlot toast is
		// shown instead.
		sp.ButtonAct_Buy();
		Assert.Empty(Dialogs("UIAnchor"));
		Assert.Contains(Loc("NotEnoughSlot"), Toasts());
	}

	static (ProtectItemUI, ProtectItemCountUI) Protect()
	{
		// The count texts mirror user.Shield and user.Resurrection, as the currency test checks.
		var count = Scene.Add<ProtectItemCountUI>("count", c => (c.shieldCountText, c.resurrectionCountText) = (Ui<Text>(), Ui<Text>()));
		var items = Scene.Add<ProtectItemUI>("protect", p =>
		{
			(p.sheildCostC, p.resurrection1C, p.resurrection10C) = (Cost(), Cost(), Cost());
			(p.buyFxPrefab, p.buyShieldFxPos, p.buyResurrectionFxPos) = (Prefab("fx"), Ui<Transform>(), Ui<Transform>());
			(p.timeShieldText, p.adShieldButton, p.costShieldObj) = (Ui<Text>(), Ui<Button>(), new GameObject("cost"));
			(p.timeResurrectionText, p.adResurrectionButton, p.costResurrectionObj) = (Ui<Text>(), Ui<Button>(), new GameObject("cost"));
		});
		return (items, count);
	}

	[Fact]
	public void ShieldsAndRevivesAreBoughtWithCurrency()
	{
		(user.Coin, user.Wing) = (1000, 10);
		var (items, count) = Protect();
		// Starting from 1000 coins and 10 wings, one shield and one single revive spend both
		// balances to zero.
		items.ButtonAct_buyShield();
		items.ButtonAct_buyResurrection1();
		Assert.Equal((1, 1, 0, 0), (user.Shield, user.Resurrection, user.Coin, user.Wing));
		Assert.Equal(("1", "1"), (count.shieldCountText.text, count.resurrectionCountText.text));
		// The other revive option needs more flowers than the 0 left. Declining its
		// notEnoughFlower dialog buys nothing and closes it.
		items.ButtonAct_buyResurrection2();
		Assert.Equal(Loc("notEnoughFlower"), Shown());
		Press(1);
		Assert.Equal(1, user.Resurrection);
		Assert.Empty(Dialogs());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AdTimersStillReadAfterTheDeviceLanguageChanges()
	{
		var was = System.Globalization.CultureInfo.CurrentCulture;
		try
		{
			// Under ko-KR, building the panel stores its missing stamps twenty minutes back in
			// that culture's date format.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ko-KR");
			var (items, _) = Protect(); // no stamps yet: the panel stores them 20 minutes back
			items.gameObject.SetActive(false);
			// Re-enabling under en-US makes the panel read ko-KR strings in another culture. Both
			// ad buttons turning interactable with no errors shows the read still works.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			items.gameObject.SetActive(true);
			Engine.Step(0.02f);
			Assert.True(items.adShieldButton.interactable && items.adResurrectionButton.interactable);
			Assert.Empty(Engine.Errors);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = was; }
	}

	/// <summary>
	/// PercentText keeps the number in Val and writes its formatted form to percentText.
	/// </summary>
	static PercentText Percent() { var p = Ui<PercentText>(); p.percentText = Ui<Text>(); return p; }

	static (DodgeItemUI, DodgeItemSimpleSlot) Gems()
	{
		// Sprite names carry their index, so each image's sprite name tells which grade it shows.
		// Buying index 0, grade 1, shows gem1.
		var sprites = Enumerable.Range(0, 6).Select(i => new Sprite { name = "gem" + i }).ToArray();
		var slot = Scene.Add<DodgeItemSimpleSlot>("gemSlot", s =>
			(s.gemSprite, s.gemImage, s.dodgeChangeText) = (sprites, Ui<Image>(), Percent()));
		var gems = Scene.Add<DodgeItemUI>("gems", g =>
		{
			(g.gemSprite, g.gemBgSprite, g.gemSelect, g.removeBtn) = (sprites, new[] { new Sprite(), new Sprite() }, Ui<DCSelect>(), new GameObject("remove"));
			g.gemImage = Enumerable.Range(0, 6).Select(i => Ui<Image>()).ToArray();
			g.gemBGImage = Enumerable.Range(0, 6).Select(i => Ui<Image>()).ToArray();
			(g.buyFxPrefab, g.destroyGreenFxPrefab, g.destroyRedFxPrefab) = (Prefab("buyFx"), Prefab("green"), Prefab("red"));
			g.dodgeBonusText = Percent();
		});
		return (gems, slot);
	}

	/// <summary>
	/// The Slot values of the first six inventory entries. A 0 marks an empty slot.
	/// </summary>
	static int[] Slots(UserData u) => u.inventoryData.Take(6).Select(s => s.Slot).ToArray();

	[Fact]
	public void GemsFillSlotsAreRemovedAfterConfirmationAndRaiseTheDodge()
	{
		// Grades 1 and 3 cost 500 + 1500 = 2000 coins and add 5 + 15 = 20 % dodge.
		user.Coin = 2000; // grade g costs 500 g and adds 5 g % to the dodge
		var (gems, slot) = Gems();
		gems.ButtonAct_BuyDodgeItem(0);
		gems.ButtonAct_BuyDodgeItem(2);
		// The gems fill the slots from the front, in buying order.
		Assert.Equal(new[] { 10, 50, 0, 0, 0, 0 }, Slots(user));
		Assert.Equal(0, user.Coin);
		Assert.Equal(("gem1", "gem3"), (gems.gemImage[0].sprite.name, gems.gemImage[1].sprite.name));
		Assert.Equal(new[] { true, true, false }, gems.gemBGImage.Take(3).Select(i => i.gameObject.activeSelf));
		Assert.Equal(0.2f, gems.dodgeBonusText.Val, 4);
		Assert.Equal("gem3", slot.gemImage.sprite.name);
		// 10 % × (1 + 0.2) = 12 %.
		Assert.Equal(0.12f, slot.dodgeChangeText.Val, 4); // the first plane's 10 % raised by a fifth

		gems.ButtonAct_SelectSlot(0);
		gems.ButtonAct_Remove();
		Assert.Equal(Loc("destroyGemDesc"), Shown());
		// Declining the destroyGemDesc dialog leaves the inventory as it was.
		Press(1);
		Assert.Equal(new[] { 10, 50, 0, 0, 0, 0 }, Slots(user));
		gems.ButtonAct_Remove();
		Press(0);
		// After confirming, the grade 3 gem moves up into slot 0. The dodge bonus drops to 15 %,
		// and 10 % × 1.15 = 11.5 %.
		Assert.Equal(new[] { 50, 0, 0, 0, 0, 0 }, Slots(user));
		Assert.Equal(0.15f, gems.dodgeBonusText.Val, 4);
		Assert.Equal(0.115f, slot.dodgeChangeText.Val, 4);
		user.Lastship = 3; // the chance follows the chosen plane (14 %)
		// 14 % × 1.15 = 16.1 %. It is read right after the change, with no engine step in between.
		Assert.Equal(0.161f, slot.dodgeChangeText.Val, 4);

		user.Coin = 3000;
		for (int i = 0; i < 6; i++) gems.ButtonAct_BuyDodgeItem(0);
		// 3000 coins buy five grade 1 gems at 500 each, filling the five free slots. The sixth buy
		// fails on slots and leaves 500 coins.
		Assert.Equal(new[] { 50, 10, 10, 10, 10, 10 }, Slots(user));
		Assert.Equal(500, user.Coin);
		Assert.Contains(Loc("NotEnoughSlot"), Toasts());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ADodgeBonusJustBelowAWholePercentShowsTheWholePercent()
	{
		user.Coin = 8000;
		var (gems, _) = Gems();
		gems.dodgeBonusText.lowTextSize = 30; // the decimal in small type
		// Grades 5, 5, 3 and 3 cost 500 × 16 = 8000 coins and add 25 + 25 + 15 + 15 = 80 %.
		foreach (int grade in new[] { 5, 5, 3, 3 }) gems.ButtonAct_BuyDodgeItem(grade - 1);
		Assert.Equal(0.8f, gems.dodgeBonusText.Val, 4); // 0.79999995 in floats
		// The float just under 0.8 shows as a whole 80, not 79 plus a decimal, with the percent
		// sign in the small size.
		Assert.Equal("80<size=30>%</size>", gems.dodgeBonusText.percentText.text);
		Assert.Empty(Engine.Errors);
	}
}
