// 2_Lobby's panels: gacha, achievements, constellation reward, login calendar (RewardManager,
// RewardPanel, GachaManager), the currency store (PurchaseManager, PurchasePanel, IAPManager),
// settings, languages, help and Play Games (SetupOptions, LanguageManager, HelpSelect, GPGManager).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class LobbyPanelTests : GameTest
{
	/// <summary>
	/// SecurityPlayerPrefs key: the 16-byte MD5 hash of a fixed string. Save and Saved use it to
	/// write and read the encrypted entries the lobby keeps, such as gemSum, ra0, rr0 and
	/// connectDay.
	/// </summary>
	static readonly byte[] key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

	static void Save(string name, string value) { SecurityPlayerPrefs.SetString(name, value, key); }
	static string Saved(string name) { return SecurityPlayerPrefs.GetString(name, key); }
	/// <summary>
	/// Stores a moment as DateTime.ToBinary text. This is the form dateRandomReward and connectTime
	/// are written in, so the game sees that many hours as already elapsed.
	/// </summary>
	static string HoursAgo(double hours) { return DateTime.Now.AddHours(-hours).ToBinary().ToString(); }
	static UILabel Text(string path) { return Find(path).GetComponent<UILabel>(); }
	static string Text(Transform t, string path) { return t.Find(path).GetComponent<UILabel>().text; }
	static bool Shown(string path) { return Find(path).activeInHierarchy; }
	/// <summary>
	/// Writes an '&amp;'-separated record under "STAGE c-s". Two such records for constellation 1
	/// give 6 of its 9 stars in the constellation reward test.
	/// </summary>
	static void Record(int c, int s) { PlayerPrefs.SetString("STAGE " + c + "-" + s, "2026.12.01&1000&1&1&1&2&100.0"); }

	// From the intro to the lobby, as a fresh launch.
	void Lobby()
	{
		// Earlier tests can leave a play status behind; 0 makes the lobby open as a plain arrival
		// rather than a return from play.
		ProjectData.currentStatus = 0;
		Play("click ButtonStart", "wait 1.5");
	}

	// The live children of a panel group (the store's or the achievements').
	static Transform[] Panels(string group)
	{
		// The check on t and t.gameObject uses Unity's destroyed-object test, so panels that were
		// removed, such as bought one-time packages, are not counted.
		return Find(group).transform.Cast<Transform>().Where(t => t && t.gameObject).ToArray();
	}

	void Click(Transform t, string path)
	{
		// The assert fails if UICamera.Click reports false; the 0.3 s wait lets the panel update
		// before the caller reads it.
		Assert.True(UICamera.Click(t.Find(path).gameObject));
		Play("wait 0.3");
	}

	[Fact]
	public void GachaStopsOnARandomRewardThenWaitsFourHoursAndTheVideoDoublesIt()
	{
		Lobby();
		// A fresh save has just started the four-hour wait, so the button is disabled and the
		// countdown reads just under four hours.
		Assert.EndsWith("disabled", Play("show ButtonRandomReward"));
		Assert.StartsWith("03:59:", Text("LabelCountdownRandomReward").text);

		Relaunch();
		// Dating the last reward five hours back puts it past the four-hour wait, so rewardOn
		// shows.
		Save("dateRandomReward", HoursAgo(5));
		Lobby();
		Assert.True(Shown("ButtonRandomReward/rewardOn"));
		int gems = ProjectData.gemSum;
		Play("click ButtonRandomReward", "wait 1.5");
		UnityEngine.Random.InitState(5);   // the stop draws 33.9 of 100.1: item 1, 500 gems
		// Ten seconds is enough for the wheel to stop, colour the winning item yellow and bring it
		// to within 24 units of GachaManager.
		Play("click ButtonStopGacha", "wait 10");
		Assert.Equal(Color.yellow, Find("GachaItem1").GetComponent<UISprite>().color);
		Assert.True((Find("GachaItem1").transform.position - Find("GachaManager").transform.position).magnitude < 24f);
		// Collecting adds the 500 gems both in memory and to the encrypted gemSum entry, closes
		// PopupGacha and starts the four-hour wait again.
		Play("click ButtonGachaGet", "wait 1.5");
		Assert.Equal(gems + 500, ProjectData.gemSum);
		Assert.Equal((gems + 500).ToString(), Saved("gemSum"));
		Assert.False(Shown("PopupGacha"));
		Assert.EndsWith("disabled", Play("show ButtonRandomReward"));
		Assert.StartsWith("03:59:", Text("LabelCountdownRandomReward").text);

		Relaunch();
		Save("dateRandomReward", HoursAgo(5));
		Lobby();
		// shown counts rewarded videos played, so the video path must raise it by exactly one.
		int stones = ProjectData.fStoneSum, shown = RewardBasedVideoAd.shown;
		Play("click ButtonRandomReward", "wait 1.5");
		UnityEngine.Random.InitState(8);   // 90.7: item 5, 5 fighter stones, 10 after the video
		Play("click ButtonStopGacha", "wait 10", "click ButtonGachaAd", "wait 1");
		// The 5 stones drawn by this seed are doubled to 10 by the video, and the popup closes.
		Assert.Equal(shown + 1, RewardBasedVideoAd.shown);
		Assert.Equal(stones + 10, ProjectData.fStoneSum);
		Assert.False(Shown("PopupGacha"));
	}

	[Fact]
	public void AchievementPanelsCountReachedTiersAndRepeatsAndAClaimPaysAndAdvancesTheLedger()
	{
		ProjectData.starSum = 10;   // star tiers 3 and 9 reached
		ProjectData.countGetGem = 1200;   // two repeats of 500 gems, 200 carried over
		ProjectData.countBomb = ProjectData.destoriedBoss = ProjectData.destoriedFighter = ProjectData.countGetItem = 0;
		Lobby();
		// Claimable rewards add up to 4: two star tiers (3 and 9) plus two gem repeats.
		Assert.Equal("4", Text("lbAttainAmount").text);
		Assert.True(Shown("ButtonAchievement/EffectHaveReward"));
		// In ra0 the third field counts tiers already claimed, 0 so far. In rr0 the third field
		// counts repeats waiting (2) and the last field holds the 200 gems carried over.
		Assert.Equal("ra&0&0&3", Saved("ra0"));
		Assert.Equal("rr&0&2&200", Saved("rr0"));

		Play("click ButtonAchievement", "wait 0.5");
		Transform[] panels = Panels("PopupAchievement/PanelGroup");
		Assert.Equal(13, panels.Length);   // ra0-ra7, then rr0, rr1, rr3, rr4, rr5
		Transform stars = panels[0];
		Assert.Equal("STAR COLLECTOR", Text(stars, "LabelTitle"));
		// The title shows the tier target in brackets, and LabelAttainSum shows the 2 rewards this
		// panel can pay.
		Assert.Equal("(3)", Text(stars, "LabelTitle/LabelAccumulateLevel"));
		Assert.Equal("2", Text(stars, "LabelAttainSum"));
		Assert.Equal("+100", Text(stars, "LabelReward"));
		Assert.True(stars.Find("LabelReward/gem").gameObject.activeSelf);
		// The second achievement has reached no tier, so it has no Get button.
		Assert.False(panels[1].Find("ButtonGet").gameObject.activeSelf);

		int gems = ProjectData.gemSum, cash = ProjectData.cashSum;
		// The first claim pays the tier-3 reward of 100 gems and moves ra0's claimed count to 1.
		// The panel then offers the tier-9 reward of 5 cash.
		Click(stars, "ButtonGet");
		Assert.Equal(gems + 100, ProjectData.gemSum);
		Assert.Equal("ra&0&1&3", Saved("ra0"));
		Assert.Equal("+5", Text(stars, "LabelReward"));
		Assert.True(stars.Find("LabelReward/cash").gameObject.activeSelf);
		Click(stars, "ButtonGet");
		Assert.Equal(cash + 5, ProjectData.cashSum);
		Assert.Equal("ra&0&2&3", Saved("ra0"));
		// With both reached tiers claimed, the count is 2 and the Get button hides.
		Assert.False(stars.Find("ButtonGet").gameObject.activeSelf);

		// Panel order puts rr0 ninth, after ra0 to ra7.
		Transform repeat = panels[8];
		Assert.True(repeat.Find("repeatMark").gameObject.activeSelf);
		Assert.Equal("2", Text(repeat, "LabelAttainSum"));
		Click(repeat, "ButtonGet");
		// The 150 is the 100 gems from the star claim plus 50 from one gem repeat; rr0 then has 1
		// repeat waiting and still carries 200.
		Assert.Equal(gems + 150, ProjectData.gemSum);
		Assert.Equal("rr&0&1&200", Saved("rr0"));
		// 4 claimable, minus two star claims and one repeat, leaves 1.
		Assert.Equal("1", Text("lbAttainAmount").text);
	}

	[Fact]
	public void ConstellationRewardFillsWithStarsAndIsPaidOnceWhenFull()
	{
		Record(1, 1);
		Record(1, 2);
		Lobby();
		Assert.Equal("6/9", Text("PerfectGame/LabelProgress").text);
		Assert.Equal(6f / 9f, Find("PerfectGame/SliderProgress").GetComponent<UISlider>().value, 3);
		// The reward button stays hidden until all 9 stars are earned.
		Assert.False(Find("PopupPerfectGame/ButtonGetReward").activeSelf);

		Record(1, 3);
		// Turning a page away and back redraws the constellation progress, so the third record
		// written after the lobby opened is counted.
		Play("click buttonNextPage", "wait 1.2", "click buttonPreviousPage", "wait 1.2");
		Assert.Equal("9/9", Text("PerfectGame/LabelProgress").text);
		Assert.True(Find("PerfectGame/LabelPerfect").activeSelf);
		int gems = ProjectData.gemSum;
		Play("click PerfectGame", "wait 0.5", "click PopupPerfectGame/ButtonGetReward", "wait 0.5");
		Assert.Equal(gems + 1000, ProjectData.gemSum);
		// rc0 set to "1" marks the 1000-gem reward as paid. PerfectGame then refuses clicks, so it
		// cannot be paid twice.
		Assert.Equal("1", Saved("rc0"));
		Assert.False(Shown("PopupPerfectGame"));
		Assert.Equal("cannot click PerfectGame", Play("click PerfectGame"));
	}

	// A launch whose calendar started hoursAgo, on connectDay.
	void CalendarLaunch(double hoursAgo, int day)
	{
		// The calendar entries are written after Relaunch and before Lobby, so the lobby reads
		// them when it opens.
		Relaunch();
		Save("connectTime", HoursAgo(hoursAgo));
		Save("connectDay", day.ToString());
		Lobby();
	}

	[Fact]
	public void LoginCalendarCountsDownPaysTheDayResetsOnAMissAndAddsTheDaySevenBonus()
	{
		Lobby();
		Play("wait 1");
		// A fresh calendar sits on day 1 with just under a day left.
		Assert.StartsWith("[ Day 1 ] 23:59:", Text("LabelCountTimeReward").text);

		// 25 hours after a day-1 start pays day 1's 100 gems after a few seconds, moves to day 2
		// and closes the popup.
		CalendarLaunch(25, 1);
		int gems = ProjectData.gemSum;
		Play("wait 1");
		Assert.True(Shown("PopupTimeReward"));
		Assert.Equal("+100", Text("RewardData1/rewardAmount").text);
		Play("wait 4");
		Assert.Equal(gems + 100, ProjectData.gemSum);
		Assert.Equal("2", Saved("connectDay"));
		Assert.False(Shown("PopupTimeReward"));

		// 169 hours after a day-7 start pays 20 cash plus the 5000-gem day-seven bonus, and the
		// calendar wraps back to day 1.
		CalendarLaunch(7 * 24 + 1, 7);
		gems = ProjectData.gemSum;
		int cash = ProjectData.cashSum;
		Play("wait 4");
		Assert.Equal(cash + 20, ProjectData.cashSum);
		Assert.Equal(gems + 5000, ProjectData.gemSum);
		Assert.Equal("1", Saved("connectDay"));

		// Day 1 paid at 25 hours and day 7 at 169, one hour past day × 24. Day 2 at 73 hours is a
		// full day beyond that, so nothing is paid, the day returns to 1 and connectTime restarts
		// at the present.
		CalendarLaunch(3 * 24 + 1, 2);
		gems = ProjectData.gemSum;
		Play("wait 4");
		Assert.Equal(gems, ProjectData.gemSum);
		Assert.Equal("1", Saved("connectDay"));
		Assert.True(DateTime.Now - DateTime.FromBinary(Convert.ToInt64(Saved("connectTime"))) < TimeSpan.FromMinutes(1));
	}

	[Fact]
	public void StoreTabsListThePurchaseTableUnpaidPurchasesFailAndStonesCostCash()
	{
		Lobby();
		Play("click ButtonPurchaseCash", "wait 0.5");
		Transform[] panels = Panels("PopupPurchase/PanelGroup");
		// The cash tab lists six packs; the second shows its bonus in NGUI colour markup before
		// the amount.
		Assert.Equal(6, panels.Length);
		Assert.Equal("CASH PACK 1", Text(panels[0], "LabelItemName"));
		Assert.Equal("100", Text(panels[0], "LabelAmount"));
		Assert.Equal("[FF00FF](+10%)[-] 330", Text(panels[1], "LabelAmount"));
		Assert.Equal("$0.99", Text(panels[0], "ButtonPurchase/LabelPrice"));
		Assert.True(panels[0].Find("LabelAmount/cash").gameObject.activeSelf);

		int cash = ProjectData.cashSum;
		// Without paysForTests the store does not pay, so the purchase shows the failure popup,
		// leaves the progress panel off and keeps the cash unchanged.
		Click(panels[0], "ButtonPurchase");
		Assert.True(Shown("PopupFailedPurchase"));
		Assert.False(Find("PurchaseProgressPanel").activeSelf);
		Assert.Equal(cash, ProjectData.cashSum);
		Play("click ButtonCloseFailedPurchase", "wait 0.5");
		Assert.False(Shown("PopupFailedPurchase"));

		Play("click TabGem", "wait 0.1");
		panels = Panels("PopupPurchase/PanelGroup");
		Assert.Equal(6, panels.Length);
		Assert.Equal("1,000", Text(panels[0], "LabelAmount"));
		// SelectionTab moves onto whichever tab was chosen.
		Assert.Equal(Find("TabGem").transform.localPosition, Find("PopupPurchase/SelectionTab").transform.localPosition);

		Play("click TabItem", "wait 0.1");
		panels = Panels("PopupPurchase/PanelGroup");
		Assert.Equal(new[] { "STONES", "STONES", "STONES", "STONES", "NO ADS", "ROOKIE PACKAGE" }, panels.Select(p => Text(p, "LabelItemName")));
		// Stones are bought with in-game cash, not money, so the price is 30 and shows the coin
		// icon.
		Assert.Equal("30", Text(panels[0], "ButtonPurchase/LabelPrice"));
		Assert.True(panels[0].Find("ButtonPurchase/iconCoin").gameObject.activeSelf);

		// 40 cash buys one pack of 10 stones and leaves 10. The second buy costs 30, more than the
		// 10 held, so EffectLackCoin shows and nothing is charged.
		ProjectData.cashSum = 40;
		int stones = ProjectData.wStoneSum;
		Click(panels[0], "ButtonPurchase");
		Assert.Equal(10, ProjectData.cashSum);
		Assert.Equal(stones + 10, ProjectData.wStoneSum);
		Assert.Equal((stones + 10).ToString(), Saved("wStoneSum"));
		Click(panels[0], "ButtonPurchase");
		Assert.True(Shown("EffectLackCoin"));
		Assert.Equal(10, ProjectData.cashSum);
	}

	[Fact]
	public void PaidStorePurchasesAddTheirAssetsAndTheOneTimePackagesLeaveTheList()
	{
		Lobby();
		int cash = ProjectData.cashSum, gems = ProjectData.gemSum, stones = ProjectData.fStoneSum;
		// paysForTests makes purchases succeed. The finally block restores it and clears noAds and
		// rookiePackage so later tests start without them.
		UnityPurchasing.paysForTests = true;
		try
		{
			Play("click ButtonPurchaseCash", "wait 0.5");
			Play("click ItemPurchase(Clone)#6/ButtonPurchase", "wait 0.3");
			// The sixth cash pack adds 7000, saved to the encrypted cashSum entry as well.
			Assert.Equal(cash + 7000, ProjectData.cashSum);
			Assert.Equal((cash + 7000).ToString(), Saved("cashSum"));

			Play("click TabItem", "wait 0.1");
			Play("click ItemPurchaseUnique(Clone)#1/ButtonPurchase", "wait 0.3");
			// Buying NO ADS sets and saves noAds, also pays 500 gems, and removes that package,
			// leaving 5 panels.
			Assert.Equal(1, ProjectData.noAds);
			Assert.Equal("1", Saved("noAds"));
			Assert.Equal(gems + 500, ProjectData.gemSum);
			Transform[] panels = Panels("PopupPurchase/PanelGroup");
			Assert.Equal(5, panels.Length);
			Play("click ItemPurchaseUnique(Clone)/ButtonPurchase", "wait 0.3");
			Assert.Equal(1, ProjectData.rookiePackage);
			// The rookie package adds 15000 gems on top of the earlier 500, plus 50 fighter
			// stones, and leaves 4 panels.
			Assert.Equal(gems + 15500, ProjectData.gemSum);
			Assert.Equal(stones + 50, ProjectData.fStoneSum);
			Assert.Equal(4, Panels("PopupPurchase/PanelGroup").Length);
		}
		finally
		{
			UnityPurchasing.paysForTests = false;
			ProjectData.noAds = ProjectData.rookiePackage = 0;
		}
	}

	[Fact]
	public void SettingsAreSavedLinksOpenAndALanguageChoiceReloadsTheLobby()
	{
		Lobby();
		Play("click ButtonSetup", "wait 0.5");
		Assert.False(Find("ButtonSoundOn").activeSelf);
		// Each Off button saves 0 under its option key and swaps in its On button; clicking On
		// saves 1 again.
		Play("click ButtonSoundOff", "click ButtonMusicOff", "click ButtonBloomOff", "click ButtonViblationOff");
		Assert.True(Find("ButtonSoundOn").activeSelf);
		foreach (string option in new[] { "optionSound", "optionAmbientMusic", "optionBloomLight", "optionVibration" })
			Assert.Equal(0, PlayerPrefs.GetInt(option));
		Play("click ButtonMusicOn");
		Assert.Equal(1, PlayerPrefs.GetInt("optionAmbientMusic"));
		Assert.False(Find("ButtonMusicOn").activeSelf);

		Play("click ButtonCredits", "wait 0.5");
		Assert.True(Shown("CreditsGroup"));
		Play("click ButtonCloseCredits", "wait 0.5");
		Assert.False(Shown("CreditsGroup"));
		int opened = Application.openedURLs.Count;
		// The three link buttons must open the market, review and social pages in that order; only
		// URLs opened after this point are compared.
		Play("click ButtonMarket", "click ButtonReview", "click ButtonSocial");
		Assert.Equal(new[] { "market://details?id=APP_ID_PLACEHOLDER", "https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER", "https://www.facebook.com/SOCIAL_PAGE_PLACEHOLDER" }, Application.openedURLs.Skip(opened));

		GameObject setup = Find("PopupSetup");
		Play("click ButtonKorean", "wait 0.5");
		Assert.Equal("Korean", PlayerPrefs.GetString("systemLanguage"));
		// Comparing to null uses Unity's destroyed check: the old setup popup is gone because
		// choosing a language reloads 2_Lobby.
		Assert.True(setup == null);   // the lobby was built anew
		Assert.Equal("2_Lobby", Engine.loadedScene);
		Assert.Equal(Find("ButtonKorean").transform.localPosition, Find("LanguageSelection").transform.localPosition);
	}

	[Fact]
	public void LabelsShowTheirEnglishTextOrTheSpriteOfTheirIndexWhereTheLanguageHasSprites()
	{
		// One hundred empty PNGs named 000 to 099 in both Korean folders give Korean sprite
		// labels; the finally block deletes the folders again.
		string[] folders = { "Korean_Large", "Korean_Small" };
		folders = folders.Select(f => Path.Combine(AppContext.BaseDirectory, "Resources", "Fonts", f)).ToArray();
		try
		{
			foreach (string folder in folders)
			{
				Directory.CreateDirectory(folder);
				for (int i = 0; i < 100; i++) File.WriteAllText(Path.Combine(folder, i.ToString("D3") + ".png"), "");
			}
			Lobby();
			Assert.Equal("SETTINGS", Text("LabelSetup").text);

			Relaunch();
			ProjectData.optionLanguage = "Korean";
			Lobby();
			Assert.True(Find("LabelSetup").GetComponent<UILabel>() == null);
			// With Korean sprites present, LabelSetup's UILabel is replaced by a UI2DSprite named
			// for its index.
			Assert.Equal("004", Find("LabelSetup").GetComponent<UI2DSprite>().sprite2D.name);

			Relaunch();
			ProjectData.optionLanguage = "German";   // no sprite folder
			Lobby();
			Assert.Equal("SETTINGS", Text("LabelSetup").text);
		}
		finally
		{
			foreach (string folder in folders) Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void AHelpTypeChoiceOpensTheHelpScene()
	{
		Lobby();
		Play("click ButtonHelp", "wait 0.5", "click ButtonHelpItems", "wait 0.6");
		// The items help button sets HelpType 3 before 6_Help loads.
		Assert.Equal(3, ProjectData.HelpType);
		Assert.Equal("6_Help", Engine.loadedScene);
	}

	[Fact]
	public void PlayGamesSignsInShowsItsScreensAndWithoutNetworkShowsTheNotice()
	{
		PlayGamesPlatform.Instance.SignOut();
		// With appStart false, the lobby signs in to Play Games on arrival, records progress and
		// saves the user id under userName.
		ProjectData.appStart = false;
		// Every third game played reports the wingmen collected (three) to Play Games.
		ProjectData.countPlayGame = 3;
		ProjectData.wingmanLevel[1] = ProjectData.wingmanLevel[2] = 1;
		PlayGamesPlatform.recorded.Clear();
		Lobby();
		Assert.Contains("progress ACHIEVEMENT_ID_PLACEHOLDER_1 200", PlayGamesPlatform.recorded);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(Social.localUser.id, PlayerPrefs.GetString("userName"));
		PlayGamesPlatform.Instance.SignOut();
		Play("click ButtonPGS", "wait 0.5", "click ButtonLogin");
		Assert.True(Social.localUser.authenticated);

		int recorded = PlayGamesPlatform.recorded.Count;
		Play("click ButtonAchievementsUI", "click ButtonLeaderboardInfinity");
		Assert.Equal(new[] { "ui achievements", "ui leaderboard" }, PlayGamesPlatform.recorded.Skip(recorded));
		// With no network, a leaderboard click shows the notice instead of opening. The cloud save
		// does not start either: the waiting popup stays off and no further Play Games calls are
		// recorded.
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			Play("click ButtonLeaderboardHighScore", "wait 0.5");
			Assert.True(Shown("popupNetworkNotReachable"));
			Play("click ButtonSaveCloud", "wait 0.3", "click buttonSaveData", "wait 0.5");
			Assert.False(Find("PopupWaiting").activeSelf);
			Assert.Equal(recorded + 2, PlayGamesPlatform.recorded.Count);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	[Fact]
	public void ACloudSaveLoadsBackOverLocalDataWithTheLobbyReloadedAndCanBeDeleted()
	{
		Record(1, 1);
		Lobby();
		// Deleting the cloud save first means the warning offers only saving, with the load button
		// hidden.
		Play("click ButtonPGS", "wait 0.5", "click ButtonDeleteCloud", "click ButtonSaveCloud", "wait 0.3");
		Assert.True(Find("PopupWarning/buttonSaveData").activeSelf);
		Assert.False(Find("PopupWarning/buttonLoadData").activeSelf);
		Play("click buttonSaveData");
		Assert.True(Shown("PopupWaiting"));
		Play("wait 1");
		Assert.True(Find("PopupWaiting/successCloud").activeSelf);
		Assert.False(Shown("PopupWaiting"));
		Assert.StartsWith("LAST SAVED: ", Text("LabelSavedTime").text);
		// Once a save exists, the saved time is shown and the load button is enabled.
		Assert.EndsWith(" enabled", Play("show ButtonLoadCloud"));

		// The local data is changed four ways: encrypted gems, in-memory gems, stage progress and
		// one stage record. A cloud load must restore all four and rebuild the lobby.
		Save("gemSum", "7");
		ProjectData.gemSum = 7;
		PlayerPrefs.SetInt("currentStage", 3);
		PlayerPrefs.DeleteKey("STAGE 1-1");
		GameObject pgs = Find("PopupPGS");
		Play("click ButtonLoadCloud", "wait 0.3", "click buttonLoadData", "wait 1");
		Assert.True(pgs == null);   // the lobby was built anew
		Assert.Equal(1000, ProjectData.gemSum);
		Assert.Equal("1000", Saved("gemSum"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentStage"));
		Assert.True(PlayerPrefs.HasKey("STAGE 1-1"));

		// A read that fails, the sign-in lost on the way, shows the failure and changes nothing.
		ProjectData.gemSum = 7;
		Play("click ButtonPGS", "wait 0.5", "click ButtonLoadCloud", "wait 0.3", "click buttonLoadData");
		PlayGamesPlatform.Instance.SignOut();
		Play("wait 1");
		Assert.True(Find("PopupWaiting/failedCloud").activeSelf);
		Assert.Equal(7, ProjectData.gemSum);

		// The saved-time check fails while signed out: loading stays open to the player, and restores.
		Play("load 2_Lobby", "wait 1", "click ButtonPGS", "wait 0.5");
		Assert.False(Social.localUser.authenticated);
		Assert.EndsWith(" enabled", Play("show ButtonLoadCloud"));
		Play("click ButtonLoadCloud", "wait 0.3", "click buttonLoadData", "wait 3");
		Assert.Equal(1000, ProjectData.gemSum);

		// After the cloud save is deleted, a relaunch shows no saved time once the check finishes.
		Play("click ButtonPGS", "wait 0.5", "click ButtonDeleteCloud");
		Relaunch();
		Lobby();
		Play("click ButtonPGS", "wait 5");
		Assert.Equal("LAST SAVED: NONE", Text("LabelSavedTime").text);
	}
}
