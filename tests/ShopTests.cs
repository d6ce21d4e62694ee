/*
 * Drives the 5_Shop scene through its buttons, swipes and popups, then checks the labels, the
 * ProjectData fields and PlayerPrefs. Each test first calls Shop to set status and stage and load
 * the scene. Many tests end with Relaunch and check that the changed ProjectData values come back
 * from storage. Weapon levels follow one scheme: -2 is locked behind stars, -1 is unlocked but not
 * owned, 0 is rented, and 1 or more is owned. The level arrays are zero-based, so wingmanLevel[1]
 * is "Wingman 2", while the stored selections count from 1.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The shop (5_Shop) reached as the lobby sends the player there, played through its buttons.
public class ShopTests : GameTest
{
	/// <summary>
	/// ProjectData is set before the load so the scene reads these values on start: status 1 with
	/// constellation 1 and stage 2 shows "STAGE 1-2", and status 4 shows the infinity-mode label.
	/// </summary>
	void Shop(int status = 1)
	{
		ProjectData.currentStatus = status;
		ProjectData.selectConstellation = 1;
		ProjectData.selectStage = 2;
		Play("load 5_Shop", "wait 0.5");
	}

	/// <summary>
	/// Both helpers throw if the object at path lacks the label or button component, so a wrong
	/// path fails the test rather than passing quietly.
	/// </summary>
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	static bool Enabled(string path) { return Find(path).GetComponent<UIButton>().isEnabled; }

	/// <summary>
	/// i is a zero-based page index and the clone suffix counts from 1, so ClickMark(9) clicks the
	/// tenth mark, which opens Fighter 10.
	/// </summary>
	void ClickMark(int i)
	{
		Play("click PageMark(Clone)#" + (i + 1), "wait 0.5");
	}

	[Fact]
	public void TabsPagesSwipesAndPageMarksShowPanelDetailAndPreview()
	{
		Shop();
		Play("wait 0.5");
		// Wingman 1 is already owned at level 1, so only Level Up is offered and Previous is
		// disabled on the first page.
		Assert.Equal("STAGE 1-2", Text("lbStageSelection"));
		Assert.Equal("Wingman 1", Text("WingmanPanel/LabelTitle"));
		Assert.Equal("Power 10", Text("WingmanPanel/statusDetail/LabelStrong"));
		Assert.Equal("Interval 1.00s", Text("WingmanPanel/statusDetail/LabelInterval"));
		Assert.True(Enabled("WingmanPanel/ButtonGroup/Button_LevelUp"));
		Assert.False(Enabled("ButtonPrevious"));
		Assert.NotNull(Find("FighterMain/fighter1(Clone)"));
		// The preview shows the selected fighter with one wingman, and at least one of its bullets
		// is active.
		Assert.Single(Engine.FindAll<Wingman>());
		Assert.Contains(Engine.FindAll<BulletObjectFull>(), b => b.gameObject.activeSelf);

		// Wingman 2 is unlocked but not owned (level -1), so Purchase and Rent are offered and
		// Level Up is not.
		Play("click ButtonNext", "wait 0.5");
		Assert.Equal("Wingman 2", Text("WingmanPanel/LabelTitle"));
		// The saved selection is 1-based: "Wingman 2" is stored as 2.
		Assert.Equal(2, PlayerPrefs.GetInt("wingManSelect"));
		Assert.True(Enabled("WingmanPanel/ButtonGroup/Button_Purchase"));
		Assert.True(Enabled("WingmanPanel/ButtonGroup/Button_Rent"));
		Assert.False(Enabled("WingmanPanel/ButtonGroup/Button_LevelUp"));

		// a swipe left goes on, right goes back, a short one does nothing
		Play("press DragArea 900 900", "move 300 900", "release", "wait 0.2");
		// A 600-pixel drag to the left pages forward.
		Assert.Equal("Wingman 3", Text("WingmanPanel/LabelTitle"));
		Play("press DragArea 300 900", "move 900 900", "release", "wait 0.2");
		Play("press DragArea 300 900", "move 500 900", "release", "wait 0.2");
		// The right swipe returns from 3 to 2, and the 200-pixel drag after it is too short to
		// change the page.
		Assert.Equal(2, ProjectData.wingmanSelect);

		// The active tab button is disabled, so clicking it again does nothing.
		Play("click FighterTab", "wait 0.5");
		Assert.True(Find("FighterPanel").activeSelf);
		Assert.False(Find("WingmanPanel").activeSelf);
		Assert.False(Enabled("FighterTab"));
		Assert.Equal("Fighter 1", Text("FighterPanel/LabelTitle"));
		// One page mark is built per fighter, ten in all.
		Assert.Equal(10, Find("PageMarkGroup").transform.childCount);
		ClickMark(9);
		Assert.Equal("Fighter 10", Text("FighterPanel/LabelTitle"));
		Assert.Equal("Power 28", Text("FighterPanel/statusDetail/LabelStrong"));
		Assert.Equal(10, PlayerPrefs.GetInt("fighterSelect"));
		Assert.NotNull(Find("FighterMain/fighter10(Clone)"));
		// The fighter tab previews the fighter without wingmen, and fighter 10 brings its own
		// weapon object.
		Assert.Empty(Engine.FindAll<Wingman>());
		Assert.NotNull(Find("weaponUnited10(Clone)"));
		// Next is disabled on the last page, just as Previous is on the first.
		Assert.False(Enabled("ButtonNext"));
		// The selection marker is moved onto the clicked page mark.
		Assert.Equal(Find("PageMarkGroup").transform.GetChild(9).localPosition, Find("PageSelection").transform.localPosition);
	}

	[Fact]
	public void StarsUnlockWeaponsAndCashBuysTheMissingStars()
	{
		// Nine stars meet wingman 6's need of 9 but not wingman 7's need of 12.
		ProjectData.starSum = 9;
		ProjectData.wingmanLevel[5] = -2; // needs 9 stars
		ProjectData.wingmanLevel[6] = -2; // needs 12
		ProjectData.cashSum = 0;
		Shop();
		// The star check runs when the shop loads and raises a level from -2 to -1 once enough
		// stars are held; a weapon that still lacks stars stays at -2.
		Assert.Equal(-1, ProjectData.wingmanLevel[5]);
		Assert.Equal(-2, ProjectData.wingmanLevel[6]);
		// A still-locked page mark shows the number of stars it needs.
		Transform mark = Find("PageMarkGroup").transform.GetChild(6);
		Assert.True(mark.Find("unlockStar").gameObject.activeSelf);
		Assert.Equal("12", mark.Find("unlockStar").GetComponent<UILabel>().text);

		ClickMark(6);
		Play("click WingmanPanel/ButtonGroup/Button_Unlock", "wait 0.3");
		// 12 stars needed minus 9 held leaves 3, which the popup prices at 60 cash.
		Assert.Equal("-60", Text("PopupWingman/CostCash"));
		Play("click PopupWingman/UnlockGroup/ButtonOk");
		// With 0 cash the unlock shows LackCash and leaves the level at -2.
		Assert.True(Find("LackCash").activeSelf);
		Assert.Equal(-2, ProjectData.wingmanLevel[6]);
		// The popup stays open, so the same OK button can be pressed again once cash is raised.
		ProjectData.cashSum = 100;
		Play("click PopupWingman/UnlockGroup/ButtonOk", "wait 0.3");
		Assert.Equal(-1, ProjectData.wingmanLevel[6]);
		// 100 cash minus the 60 cost leaves 40.
		Assert.Equal("40", Text("lbCashSum"));
		Assert.True(Enabled("WingmanPanel/ButtonGroup/Button_Purchase"));

		Relaunch();
		Assert.Equal(-1, ProjectData.wingmanLevel[5]);
		Assert.Equal(-1, ProjectData.wingmanLevel[6]);
		Assert.Equal(40, ProjectData.cashSum);
	}

	[Fact]
	public void PurchaseTakesGemsOrCashAndIsSavedOrShowsTheLack()
	{
		Shop();
		// Next moves to Wingman 2, which is priced in gems.
		Play("click ButtonNext", "click WingmanPanel/ButtonGroup/Button_Purchase", "wait 0.3");
		Assert.Equal("-200", Text("PopupWingman/CostGem"));
		Play("click PopupWingman/PurchaseGroup/ButtonOk", "wait 0.3");
		// Buying sets the level straight to 1, and the gem total drops from 1000 to 800.
		Assert.Equal(1, ProjectData.wingmanLevel[1]);
		Assert.Equal("800", Text("lbGemSum"));
		Assert.True(Find("EffectPurchaseWeapon(Clone)/purchaseMark").activeSelf);
		Assert.True(Enabled("WingmanPanel/ButtonGroup/Button_LevelUp"));

		// fighter 9 is priced in cash, once its stars unlocked it
		ProjectData.cashSum = 600;
		// Level -1 marks fighter 9 (index 8) as unlocked by stars, so it can be bought.
		ProjectData.fighterLevel[8] = -1;
		Play("click FighterTab", "wait 0.3");
		ClickMark(8);
		Play("click FighterPanel/ButtonGroup/Button_Purchase", "wait 0.3");
		Assert.Equal("-500", Text("PopupFighter/CostCash"));
		Play("click PopupFighter/PurchaseGroup/ButtonOk", "wait 0.3");
		Assert.Equal(1, ProjectData.fighterLevel[8]);
		// 600 cash minus the 500 price leaves 100.
		Assert.Equal(100, ProjectData.cashSum);

		// Fighter 3 costs more than 50 gems, so its purchase shows LackGem and leaves it at -1.
		ProjectData.gemSum = 50;
		ClickMark(2);
		Play("click FighterPanel/ButtonGroup/Button_Purchase", "click PopupFighter/PurchaseGroup/ButtonOk");
		// ClickMark(2) opens fighter 3, whose level index is 2.
		Assert.True(Find("LackGem").activeSelf);
		Assert.Equal(-1, ProjectData.fighterLevel[2]);

		Relaunch();
		Assert.Equal(1, ProjectData.wingmanLevel[1]);
		Assert.Equal(1, ProjectData.fighterLevel[8]);
		Assert.Equal(800, ProjectData.gemSum);
		Assert.Equal(100, ProjectData.cashSum);
	}

	[Fact]
	public void RentAfterRewardedVideoReachesTheShopThroughAdMobManager()
	{
		Shop();
		// The Rent popup previews the rented wingman's amount before anything is paid.
		Play("click ButtonNext", "click WingmanPanel/ButtonGroup/Button_Rent", "wait 0.3");
		Assert.Equal("x4", Text("WingmanPanel/Status/LabelAmountWingman"));
		Play("click PopupWingman/ButtonClose", "wait 0.3");
		// Closing the popup without watching leaves the wingman unowned and its bullet power
		// unchanged.
		Assert.Equal(-1, ProjectData.wingmanLevel[1]);
		Assert.Equal(1, ProjectData.wingmanBulletPower[1]);

		// The ad class counts each video it shows, so one more showing proves the rent went
		// through the video.
		int shown = RewardBasedVideoAd.shown;
		Play("click WingmanPanel/ButtonGroup/Button_Rent", "click PopupWingman/RentGroup/ButtonAd", "wait 0.3");
		Assert.Equal(shown + 1, RewardBasedVideoAd.shown);
		// A rent sets the level to 0 and raises bullet power from 1 to 2, and both the effect and
		// the page mark show the rent mark.
		Assert.Equal(0, ProjectData.wingmanLevel[1]);
		Assert.Equal(2, ProjectData.wingmanBulletPower[1]);
		Assert.True(Find("EffectPurchaseWeapon(Clone)/rentMark").activeSelf);
		Assert.True(Find("PageMarkGroup").transform.GetChild(1).Find("rentMark").gameObject.activeSelf);

		// After the tab switch, Next opens fighter 2 (index 1), which is rented the same way.
		Play("click FighterTab", "click ButtonNext", "click FighterPanel/ButtonGroup/Button_Rent", "click PopupFighter/RentGroup/ButtonAd", "wait 0.3");
		Assert.Equal(0, ProjectData.fighterLevel[1]);

		Relaunch();
		Assert.Equal(0, ProjectData.wingmanLevel[1]);
		Assert.Equal(2, ProjectData.wingmanBulletPower[1]);
		Assert.Equal(0, ProjectData.fighterLevel[1]);
	}

	[Fact]
	public void WingmanLevelUpRaisesPowerAndAmountForGemsAndStones()
	{
		Shop();
		// Two power steps and one amount step are chosen before anything is confirmed, and the
		// preview updates at once.
		Play("click WingmanPanel/ButtonGroup/Button_LevelUp", "wait 0.3",
			"click PopupLevelUpWingman/PowerUp", "click PopupLevelUpWingman/PowerUp", "click PopupLevelUpWingman/AmountUp");
		Assert.Equal("-200", Text("PopupLevelUpWingman/CostGem"));
		Assert.Equal("-20", Text("PopupLevelUpWingman/CostWingmanStone"));
		Assert.Equal("x2", Text("WingmanPanel/Status/LabelAmountWingman"));
		Assert.Equal(2, Engine.FindAll<Wingman>().Length);
		// Two power steps raise the shown power from 10 to 30.
		Assert.Equal("Power 30", Text("WingmanPanel/statusDetail/LabelStrong"));
		// Taking back one power step halves the gem cost from 200 to 100.
		Play("click PopupLevelUpWingman/PowerDown");
		Assert.Equal("-100", Text("PopupLevelUpWingman/CostGem"));
		// Confirming one power step and one amount step takes 100 gems (1000 to 900) and brings
		// stones down to 90.
		Play("click PopupLevelUpWingmanButton/ButtonOk", "wait 0.5");
		Assert.Equal(900, ProjectData.gemSum);
		Assert.Equal(90, ProjectData.wStoneSum);
		Assert.Equal(0.4f, Find("WingmanPanel/Status/SliderPower").GetComponent<UISlider>().value, 2);

		// a step that is closed without confirming is taken back
		Play("click WingmanPanel/ButtonGroup/Button_LevelUp", "click PopupLevelUpWingman/AmountUp", "click PopupLevelUpWingmanButton/ButtonClose");
		// The closed step is taken back: the amount level stays at 2.
		Assert.Equal(2, ProjectData.wingmanLevel[0]);

		Relaunch();
		Assert.Equal(2, ProjectData.wingmanLevel[0]);
		Assert.Equal(2, ProjectData.wingmanBulletPower[0]);
		Assert.Equal(900, ProjectData.gemSum);
		Assert.Equal(90, ProjectData.wStoneSum);
		// Each confirmed step is counted, so one power step and one amount step give 2.
		Assert.Equal(2, ProjectData.reinforceWingman);
	}

	[Fact]
	public void UpgradeLessonOnTheWayToStageTwoTurnsItsPagesWithTheSteps()
	{
		// Tutorial 4 is the upgrade lesson: entering the shop shows Info1 and stores the next
		// number, 5.
		ProjectData.tutorialNo = 4;
		Shop();
		Play("wait 1");
		Assert.True(Find("TutorialUpgrade/Info1").activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("tutorialNo"));
		// Each required step hides the current lesson page, and the amount step also brings up the
		// next one.
		Play("click WingmanPanel/ButtonGroup/Button_LevelUp", "click PopupLevelUpWingman/AmountUp", "wait 0.4");
		Assert.False(Find("TutorialUpgrade/Info1").activeSelf);
		Assert.True(Find("TutorialUpgrade/Info2").activeSelf);
		Play("click PopupLevelUpWingman/PowerUp");
		Assert.False(Find("TutorialUpgrade/Info2").activeSelf);
	}

	[Fact]
	public void FighterUpgradeRaisesLevelAndShieldOrShowsTheLack()
	{
		Shop();
		// Five fighter stones is fewer than the 11 that the three steps below cost.
		ProjectData.fStoneSum = 5;
		Play("click FighterTab", "click FighterPanel/ButtonGroup/Button_LevelUp", "wait 0.3",
			"click PopupUpgradeFighter/PowerUp", "click PopupUpgradeFighter/ShieldUp", "click PopupUpgradeFighter/ShieldUp");
		// One power step and two shield steps cost 110 gems and 11 stones in all.
		Assert.Equal("-110", Text("PopupUpgradeFighter/CostGem"));
		Assert.Equal("-11", Text("PopupUpgradeFighter/CostFighterStone"));
		Assert.Equal("20%", Text("FighterPanel/Status/LabelShield"));
		Assert.NotNull(Find("FighterMain/DefensiveShield(Clone)"));
		Play("click PopupUpgradeFighterButton/ButtonOk");
		// On the stone shortage nothing is paid: gems stay at 1000.
		Assert.True(Find("LackFStone").activeSelf);
		Assert.Equal(1000, ProjectData.gemSum);
		// Closing takes back both the preview level and the shield.
		Play("click PopupUpgradeFighterButton/ButtonClose", "wait 0.3");
		Assert.Equal(1, ProjectData.fighterLevel[0]);
		Assert.Equal(0, ProjectData.fighterDefensive[0]);

		ProjectData.fStoneSum = 100;
		// With 100 stones the same three steps go through.
		Play("click FighterPanel/ButtonGroup/Button_LevelUp", "click PopupUpgradeFighter/PowerUp",
			"click PopupUpgradeFighter/ShieldUp", "click PopupUpgradeFighter/ShieldUp", "click PopupUpgradeFighterButton/ButtonOk", "wait 0.5");
		Assert.Equal("Power 20", Text("FighterPanel/statusDetail/LabelStrong"));

		Relaunch();
		Assert.Equal(2, ProjectData.fighterLevel[0]);
		Assert.Equal(2, ProjectData.fighterDefensive[0]);
		// 1000 gems minus 110 is 890, and 100 stones minus 11 is 89.
		Assert.Equal(890, ProjectData.gemSum);
		Assert.Equal(89, ProjectData.fStoneSum);
		Assert.Equal(3, ProjectData.reinforceFighter);
		// Fighter steps are counted apart from wingman steps.
		Assert.Equal(0, ProjectData.reinforceWingman);
	}

	[Fact]
	public void InventoryMarksOwnedWeaponsAndTotalsTheirAddedPower()
	{
		// Wingman 1 is owned at level 5, wingman 2 is rented, wingman 3 is owned at level 2, and
		// wingman 4 is locked by stars.
		ProjectData.wingmanLevel[0] = 5;
		ProjectData.wingmanBulletPower[0] = 5;
		ProjectData.wingmanLevel[1] = 0;
		ProjectData.wingmanLevel[2] = 2;
		ProjectData.wingmanLevel[3] = -2;
		ProjectData.fighterLevel[0] = 5;
		Shop();
		// The wingman panel and the inventory show the same added-power total.
		Assert.Equal("+ 8%", Text("WingmanPanel/labelAddPower"));
		Play("click ButtonInventory", "wait 0.3");
		Assert.Equal("+ 8%", Text("PopupInventory/lbWingmanAddSum"));
		Assert.Equal("+ 3%", Text("PopupInventory/lbFighterAddSum"));
		Transform w = Find("PopupInventory/PanelGroupWingman").transform;
		Assert.Equal(10, w.childCount);
		// The marks on an inventory entry rise with level: level 5 lights marks 1 to 3, and level
		// 2 leaves mark2 off.
		for (int i = 1; i <= 3; i++) Assert.True(w.GetChild(0).Find("mark" + i).gameObject.activeSelf);
		Assert.False(w.GetChild(2).Find("mark2").gameObject.activeSelf);
		// A rented entry shows the rent icon, and a star-locked one shows the lock and still
		// carries its name.
		Assert.True(w.GetChild(1).Find("iconRent").gameObject.activeSelf);
		Assert.True(w.GetChild(3).Find("iconLock").gameObject.activeSelf);
		Assert.Equal("+ 2.5%", w.GetChild(1).Find("lbAddPower2").GetComponent<UILabel>().text);
		Assert.Equal("Wingman 4", w.GetChild(3).Find("name").GetComponent<UILabel>().text);
		Assert.True(Find("PopupInventory/PanelGroupFighter").transform.GetChild(0).Find("mark2").gameObject.activeSelf);

		Play("click PopupInventory/ButtonClose", "wait 0.5");
		Assert.False(Find("PopupInventory").activeSelf);
		// Closing the inventory removes the entries it built, so every opening starts from an
		// empty group.
		Assert.Equal(0, w.childCount);
	}

	[Fact]
	public void StoreInTheShopBuysStonesWithCashAndReportsAnUnpaidPurchase()
	{
		Shop();
		// Cash is set after the load and before the store opens.
		ProjectData.cashSum = 100;
		Play("click ButtonAddStone", "wait 0.3", "click PopupPurchase/PanelGroup/ItemPurchase(Clone)/ButtonPurchase");
		// The first stone item costs 30 cash and adds to the stone total shown on the shop bar.
		Assert.Equal(70, ProjectData.cashSum);
		Assert.Equal("110", Text("lbwStoneSum"));
		Assert.NotNull(Find("PanelTop/EffectAddAsset(Clone)"));
		Play("click PopupPurchase/ButtonClose", "wait 0.3", "click ButtonAddGem", "wait 0.3",
			"click PopupPurchase/PanelGroup/ItemPurchase(Clone)/ButtonPurchase", "wait 0.1");
		// A failed gem purchase shows PopupFailedPurchase and leaves the gem total at 1000.
		Assert.True(Find("PopupFailedPurchase").activeSelf);
		Assert.Equal(1000, ProjectData.gemSum);
	}

	[Fact]
	public void LockedChoiceShowsTheLockAndBackGoesToTheLobby()
	{
		Shop(4);
		Assert.Equal("Challenge Infinity Mode", Text("lbStageSelection"));
		// Fighter 2 is not owned, so Play shows its lock panel and the scene stays in the shop.
		Play("click FighterTab", "click ButtonNext", "click ButtonPlay", "wait 0.5");
		Assert.True(Find("DisplayLockFighter").activeSelf);
		Assert.False(Find("DisplayLockWingman").activeSelf);
		Assert.Equal("5_Shop", Engine.loadedScene);
		Play("click ButtonLobby", "wait 0.5");
		Assert.Equal("2_Lobby", Engine.loadedScene);
	}

	[Fact]
	public void PlayGoesToTheTutorialFirstAndAfterAVideoToTheStageWithFreeItems()
	{
		// Tutorial 2 sends Play to the tutorial scene instead of the stage.
		ProjectData.tutorialNo = 2;
		Shop();
		Play("click ButtonPlay", "wait 0.5");
		Assert.Equal("7_Tutorial", Engine.loadedScene);

		// Shop is called again to reload the scene with tutorial 3 and the ad-start flag cleared.
		ProjectData.tutorialNo = 3;
		ProjectData.rewardAdGameStart = false;
		Shop();
		Play("click ButtonPlayAd", "wait 0.5");
		Assert.Equal("3_inGame", Engine.loadedScene);
		// The flag is read as false after the stage loads.
		Assert.False(ProjectData.rewardAdGameStart);
		Play("wait 1.2");
		// The free items from the video start are not there at 1.2 s; all 3 have spawned by 3.3 s.
		Assert.Empty(Engine.FindAll<Item>());
		Play("wait 2.1");
		Assert.Equal(3, Engine.FindAll<Item>().Length);
	}
}
