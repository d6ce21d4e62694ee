// 2_Lobby's stage map (StageManager): pages, stage popups, returns from play, infinity mode,
// stage/cash mob/meteor rewards, exit and space map, the banner space.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;
using GooglePlayGames;
using IgaworksUnityAOS;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	static readonly byte[] key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

	// From the intro to the lobby, as a fresh launch (ProjectData's play state is left by earlier tests).
	void Lobby()
	{
		// Status 0 makes the lobby open as a plain arrival rather than handle a return from play.
		ProjectData.currentStatus = 0;
		Play("click ButtonStart", "wait 1");
	}

	static UILabel Text(string path) { return Find(path).GetComponent<UILabel>(); }

	// The stage labels of the page on screen, stage 1 first.
	static GameObject[] Stages()
	{
		// The g check drops labels Unity reports as destroyed, which a page change can leave
		// behind.
		return Find("stageGroup").transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g).ToArray();
	}

	// A finger tap on the stage map where a stage label is drawn.
	void Tap(GameObject stage)
	{
		// Adds half of a 1080 × 1920 screen to a label's local position, giving the coordinates
		// the press step expects.
		Vector3 p = stage.transform.localPosition + new Vector3(540f, 960f, 0f);
		// InvariantCulture keeps a '.' as the decimal point whatever the machine's culture is.
		Play(string.Format(CultureInfo.InvariantCulture, "press buttonSelectStage {0} {1}", p.x, p.y), "release", "wait 0.4");
	}

	static void Record(int c, int s, string record) { PlayerPrefs.SetString("STAGE " + c + "-" + s, record); }

	[Fact]
	public void PagesTurnByButtonsAndSwipesAndGoBackToTheCurrentStage()
	{
		// Stage 1-1 records score 1234 and a ratio of 85.5, which the map and the detail popup
		// later show as "85.5%" and "1,234".
		Record(1, 1, "2026.12.01&1234&1&1&0&0&85.5");
		Record(1, 2, "2026.12.01&2000&1&1&1&1&100.0");
		ProjectData.currentStage = 3;
		Lobby();
		// currentStage 3 of constellation 1 opens the Aries page with the selection on stage 3.
		Assert.Equal("Aries", Text("labelConsteletionName").text);
		GameObject[] stages = Stages();
		Assert.Equal(new[] { "STAGE 1-1", "STAGE 1-2", "STAGE 1-3" }, stages.Select(g => g.transform.Find("stageName").GetComponent<UILabel>().text));
		Assert.Equal("85.5%", stages[0].transform.Find("destroyRatio").GetComponent<UILabel>().text);
		// A full 100% ratio is drawn in yellow.
		Assert.Equal(Color.yellow, stages[1].transform.Find("destroyRatio").GetComponent<UILabel>().color);
		Assert.True(stages[0].transform.Find("clearMark").gameObject.activeSelf);
		// Stage 1-1's record earns two stars, so rank2 is lit white and rank3 stays grey.
		Assert.Equal(Color.white, stages[0].transform.Find("rank2").GetComponent<UISprite>().color);
		Assert.Equal(Color.gray, stages[0].transform.Find("rank3").GetComponent<UISprite>().color);
		Assert.True(stages[0].transform.Find("glow").gameObject.activeSelf);
		Assert.False(stages[2].transform.Find("clearMark").gameObject.activeSelf);
		Assert.Equal(stages[2].transform.localPosition, Find("stageSelectionUi").transform.localPosition);
		Assert.Contains("disabled", Play("show buttonPreviousPage"));
		Assert.Equal("bg1", Find("bgPanelFirst").GetComponent<Renderer>().material.mainTexture.name);

		Play("click buttonNextPage");
		// During a page turn, popupCollider blocks input and buttonClick is false; both are
		// restored by the end of the 1.2 s turn.
		Assert.True(Find("popupCollider").activeSelf);
		Assert.False(ProjectData.buttonClick);
		Play("wait 1.2");
		Assert.Equal("Taurus", Text("labelConsteletionName").text);
		Assert.Equal("STAGE 2-1", Stages()[0].transform.Find("stageName").GetComponent<UILabel>().text);
		Assert.Equal(Color.white, Find("pageMarkGroup").transform.GetChild(1).GetComponent<UISprite>().color);
		Assert.Equal(Color.gray, Find("pageMarkGroup").transform.GetChild(0).GetComponent<UISprite>().color);
		Assert.True(Find("whereFighter/leftArrow").activeInHierarchy);
		Material second = Find("bgPanelSecond").GetComponent<Renderer>().material;
		Assert.Equal("bg2", second.mainTexture.name);
		Assert.InRange(second.color.a, 0.99f, 1f);
		Assert.False(Find("stageSelectionUi").activeSelf);
		Assert.True(ProjectData.buttonClick);

		// A 600-pixel swipe left turns to the next page, and a 500-pixel swipe right turns back. A
		// 200-pixel swipe leaves the page where it is.
		Play("press buttonSelectStage 900 900", "move 500 900", "move 300 900", "release", "wait 1.2");
		Assert.Equal("Gemini", Text("labelConsteletionName").text);
		Assert.Equal(3, ProjectData.selectConstellation);
		// Gemini, the third constellation, is the last page, so the next button is disabled there.
		Assert.Contains("disabled", Play("show buttonNextPage"));
		Play("press buttonSelectStage 300 900", "move 800 900", "release", "wait 1.2");
		Assert.Equal("Taurus", Text("labelConsteletionName").text);
		Play("press buttonSelectStage 300 900", "move 500 900", "release", "wait 1.2");
		Assert.Equal("Taurus", Text("labelConsteletionName").text);

		// buttonCurrentStage goes back to the page of the current stage and selects it again.
		Play("click buttonCurrentStage", "wait 1.2");
		Assert.Equal("Aries", Text("labelConsteletionName").text);
		Assert.Equal(3, ProjectData.selectStage);
		Assert.True(Find("stageSelectionUi").activeSelf);
		Assert.InRange(Find("StageManager").transform.position.y, 0f, 0.2f);
	}

	[Fact]
	public void StageDetailPopupRetriesAPlayedStageStartsTheCurrentOneAndLocksTheRest()
	{
		Record(1, 1, "2026.12.01&1234&1&1&0&0&85.5");
		ProjectData.currentStage = 2;
		Lobby();
		// Stage 1-3 lies past current stage 2, so it is locked: Start is disabled and there is no
		// Retry.
		Tap(Stages()[2]);
		GameObject popup = Find("popupDetailStage");
		Assert.True(popup.activeSelf);
		Assert.Contains("disabled", Play("show popupDetailStage/ButtonStartGame"));
		Assert.False(Find("popupDetailStage/ButtonRetryGame").activeSelf);
		Play("click popupDetailStage/ButtonClose", "wait 0.4");
		Assert.False(popup.activeSelf);
		Assert.True(ProjectData.buttonClick);

		// A played stage shows its record and a 30-gem reward, and offers Retry instead of Start.
		Tap(Stages()[0]);
		Assert.Equal("STAGE 1-1", Text("popupDetailStage/lbStageName").text);
		Assert.Equal("1,234", Text("popupDetailStage/lbScore").text);
		Assert.Equal("85.5%", Text("popupDetailStage/LabelRatioDestroy").text);
		Assert.Equal(Color.white, Find("popupDetailStage/rank2").GetComponent<UISprite>().color);
		Assert.Equal(Color.gray, Find("popupDetailStage/rank3").GetComponent<UISprite>().color);
		Assert.True(Find("popupDetailStage/gem").activeSelf);
		Assert.Equal("30", Text("popupDetailStage/amountReward").text);
		Assert.False(Find("popupDetailStage/ButtonStartGame").activeSelf);
		// beforeScore and beforeStar take the stage's record when its popup opens; an unplayed
		// stage gives 0.
		Assert.Equal(1234u, ProjectData.beforeScore);
		Assert.Equal(2, ProjectData.beforeStar);
		Play("click popupDetailStage/ButtonRetryGame", "wait 0.5");
		Assert.Equal("5_Shop", Engine.loadedScene);
		// Retry opens the shop with status 2, while Start uses status 1.
		Assert.Equal(2, ProjectData.currentStatus);
		Assert.Equal(1, ProjectData.selectStage);

		Play("load 2_Lobby", "wait 0.3");
		// Back in the lobby, markChallengedStage sits on the retried stage and the status is back
		// to 0.
		Assert.True(Find("markChallengedStage").activeSelf);
		Assert.Equal(Stages()[0].transform.localPosition, Find("markChallengedStage").transform.localPosition);
		Assert.Equal(0, ProjectData.currentStatus);
		Tap(Stages()[1]);
		Assert.Equal("STAGE 1-2", Text("popupDetailStage/lbStageName").text);
		Assert.Contains("enabled", Play("show popupDetailStage/ButtonStartGame"));
		Assert.Equal(0u, ProjectData.beforeScore);
		Play("click popupDetailStage/ButtonStartGame", "wait 0.5");
		Assert.Equal("5_Shop", Engine.loadedScene);
		Assert.Equal(1, ProjectData.currentStatus);
		Assert.Equal(2, ProjectData.selectStage);
	}

	[Fact]
	public void OnlyOnePopupOpensAtATimeAndExitQuitsWhileSpaceMapLoads()
	{
		Lobby();
		// While popupExit is open, neither the infinity popup nor a stage popup can open.
		Play("click ButtonExit");
		Assert.True(Find("popupExit").activeSelf);
		Play("click buttonInfinity");
		Tap(Stages()[0]);
		Assert.False(Find("popupUnlimitedGame").activeSelf);
		Assert.False(Find("popupDetailStage").activeSelf);
		Play("click popupExit/ButtonCancel", "wait 0.4");
		Assert.False(Find("popupExit").activeSelf);
		Assert.False(Find("popupCollider").activeSelf);
		Play("click buttonInfinity");
		Assert.True(Find("popupUnlimitedGame").activeSelf);
		Play("click popupUnlimitedGame/ButtonClose", "wait 0.4", "click ButtonSpaceMap", "wait 0.6");
		Assert.Equal("4_SpaceMap", Engine.loadedScene);
		// The space map is opened with status 5.
		Assert.Equal(5, ProjectData.currentStatus);

		Play("load 2_Lobby", "wait 0.1", "click ButtonExit", "click popupExit/ButtonQuit");
		Assert.True(Engine.quitRequested);
	}

	// As the game leaves it after play: what was played, and whether it was cleared.
	void BackFromPlay(int status, int constellation, int stage, bool clear)
	{
		ProjectData.currentStatus = status;
		ProjectData.selectConstellation = constellation;
		ProjectData.selectStage = stage;
		ProjectData.gameClear = clear;
		Play("load 2_Lobby", "wait 0.1");
	}

	[Fact]
	public void BackFromAClearedStageAdvancesProgressShowsTheNewRecordAndReportsTheScore()
	{
		ProjectData.appStart = false;
		ProjectData.currentStage = 2;
		Lobby();
		// A return without a clear leaves progress at stage 2 and shows no record popup.
		BackFromPlay(1, 1, 2, false);
		Assert.Equal(2, ProjectData.currentStage);
		Assert.False(Find("popupNewRecord").activeSelf);

		PlayGamesPlatform.recorded.Clear();
		ProjectData.scoreSum = 4321;
		// A cleared current stage moves progress to stage 3 and saves it. It puts the selection on
		// 1-3 with the fighter more than 100 below it, and resets status and gameClear. The record
		// popup closes within 1.8 s, and the score is reported to Play Games.
		BackFromPlay(1, 1, 2, true);
		Assert.True(Find("popupNewRecord").activeSelf);
		Assert.Equal("STAGE 1-2", Text("popupNewRecord/description").text);
		Assert.Equal(3, ProjectData.currentStage);
		Assert.Equal(3, PlayerPrefs.GetInt("currentStage"));
		Assert.Equal(Stages()[2].transform.localPosition, Find("stageSelectionUi").transform.localPosition);
		Assert.True(Find("stageSelectionFighter").transform.localPosition.y < Stages()[2].transform.localPosition.y - 100f);
		Assert.Equal(0, ProjectData.currentStatus);
		Assert.False(ProjectData.gameClear);
		Play("wait 1.8");
		Assert.False(Find("popupNewRecord").activeSelf);
		Assert.Contains(PlayGamesPlatform.recorded, l => l.StartsWith("score 4321 "));
	}

	[Fact]
	public void ClearingAConstellationOffersTheBonusGameWhichStartsInGame()
	{
		ProjectData.currentStage = 3;
		Lobby();
		IgaworksUnityPluginAOS.recorded.Clear();
		// Clearing 1-3, the last stage of constellation 1, moves progress to 2-1, logs
		// Chapter_01_clear and offers the bonus game.
		BackFromPlay(1, 1, 3, true);
		Assert.Equal(2, ProjectData.currentConstellation);
		Assert.Equal(1, ProjectData.currentStage);
		Assert.Equal(2, PlayerPrefs.GetInt("currentConstellation"));
		Assert.Contains(IgaworksUnityPluginAOS.recorded, l => l.Contains("Chapter_01_clear"));
		Assert.True(Find("popupBonusGame").activeSelf);
		Assert.True(Find("bonusGameObject").activeSelf);
		// The bonus game skips the shop: it loads 3_inGame with status 3 on stage 2-1 and switches
		// to game music.
		Play("click popupBonusGame/ButtonBonusGameStart", "wait 0.5");
		Assert.Equal("3_inGame", Engine.loadedScene);
		Assert.Equal(3, ProjectData.currentStatus);
		Assert.Equal(2, ProjectData.selectConstellation);
		Assert.Equal(1, ProjectData.selectStage);
		Assert.StartsWith("music", SoundManager.instanceSoundManager.ambientMusic.clip.name);
	}

	[Fact]
	public void ClearingTheLastStageShowsToBeContinuedAndTheLobbyStaysOnIt()
	{
		ProjectData.currentConstellation = 3;
		ProjectData.currentStage = 3;
		Lobby();
		// Clearing 3-3 raises currentConstellation to 4, but no page follows Gemini. The
		// to-be-continued popup replaces the bonus game, and later lobby loads keep 3-3 selected.
		BackFromPlay(1, 3, 3, true);
		Assert.Equal(4, ProjectData.currentConstellation);
		Assert.True(Find("popupTobeContinued").activeSelf);
		Assert.False(Find("popupBonusGame").activeSelf);
		Assert.Equal("Gemini", Text("labelConsteletionName").text);
		Play("click popupTobeContinued/ButtonClose", "wait 0.4");
		Assert.False(Find("popupTobeContinued").activeSelf);

		Play("load 2_Lobby", "wait 0.1");
		Assert.Equal(3, ProjectData.selectConstellation);
		Assert.Equal(3, ProjectData.selectStage);
		Assert.Equal("Gemini", Text("labelConsteletionName").text);
	}

	[Fact]
	public void InfinityLivesRefillAfterADayAndCountDownWhileNoneAreLeft()
	{
		// With no lives left and the countdown started 23 hours ago, about an hour remains. The
		// button is disabled and the life label is empty.
		ProjectData.countInfinityMode = 0;
		PlayerPrefs.SetString("countdownInfinityMode", DateTime.Now.AddHours(-23).ToBinary().ToString());
		Lobby();
		Assert.Contains("disabled", Play("show buttonInfinity"));
		Assert.False(Find("infinityOn").activeSelf);
		Assert.Equal("", Text("buttonInfinity/lbInfinityLife").text);
		Play("wait 1");
		// The recharge countdown is written as hh:mm:ss.
		TimeSpan left = TimeSpan.ParseExact(Text("buttonInfinity/lbCountdownRecharge").text, @"hh\:mm\:ss", CultureInfo.InvariantCulture);
		Assert.InRange(left.TotalMinutes, 55, 60);
		Assert.Contains("cannot click", Play("click buttonInfinity"));

		// 25 hours after the countdown began, the lives refill to 5 and are saved, and the
		// countdown restarts at the present.
		PlayerPrefs.SetString("countdownInfinityMode", DateTime.Now.AddHours(-25).ToBinary().ToString());
		Play("load 2_Lobby", "wait 0.2");
		Assert.Equal("5", Text("buttonInfinity/lbInfinityLife").text);
		Assert.Equal(5, PlayerPrefs.GetInt("countInfinityMode"));
		Assert.True(Find("infinityOn").activeSelf);
		Assert.InRange((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("countdownInfinityMode")))).TotalMinutes, 0, 1);
	}

	[Fact]
	public void InfinityPopupShowsTheRecordAndStartsTheShopInInfinityMode()
	{
		ProjectData.highScoreInfinity = 12345;
		ProjectData.dateInfinity = "2026.12.01";
		// 125 seconds of play is shown as 02:05.
		ProjectData.playTimeInfinity = 125;
		Lobby();
		// Setting newRecordInfinity after the lobby opens makes the return with status 4 show the
		// infinity record popup.
		ProjectData.newRecordInfinity = true;
		BackFromPlay(4, 1, 1, false);
		Assert.Equal("INFINITY MODE", Text("popupNewRecord/description").text);
		Play("wait 1.8", "click buttonInfinity");
		Assert.Equal("12,345", Text("popupUnlimitedGame/lbHighScore").text);
		Assert.Equal("2026.12.01", Text("popupUnlimitedGame/lbLastChallengeDate").text);
		Assert.Equal("02:05", Text("popupUnlimitedGame/lbPlayTime").text);
		Play("click popupUnlimitedGame/ButtonStartUnlimited", "wait 0.5");
		Assert.Equal("5_Shop", Engine.loadedScene);
		Assert.Equal(4, ProjectData.currentStatus);
		// Starting infinity mode carries the high score into beforeScore for comparison.
		Assert.Equal(12345u, ProjectData.beforeScore);
	}

	[Fact]
	public void BannerSpaceIsLeftAtTheBottomUnlessNoAdsWasBought()
	{
		Lobby();
		// A 150-unit banner space is kept: BottomGroup is raised by 150 and the frame is 1920 −
		// 150 = 1770 tall. Buying noAds removes it.
		Assert.Equal(150f, Find("BottomGroup").transform.localPosition.y);
		Assert.Equal(1920 - 150, Find("bgMapFrame").GetComponent<UISprite>().height);
		ProjectData.noAds = 1;
		Play("load 2_Lobby", "wait 0.1");
		Assert.Equal(0f, Find("BottomGroup").transform.localPosition.y);
		Assert.Equal(1920, Find("bgMapFrame").GetComponent<UISprite>().height);
	}

	[Fact]
	public void ThreeStarStageRewardIsPaidOnce()
	{
		Record(1, 2, "2026.12.01&2000&1&1&1&1&100.0");
		ProjectData.currentStage = 3;
		Lobby();
		int wStone = ProjectData.wStoneSum;
		Transform stage = Stages()[1].transform;
		Assert.True(stage.Find("wStone").gameObject.activeSelf);
		Assert.Equal("10", stage.Find("rewardAmount").GetComponent<UILabel>().text);
		Assert.True(UICamera.Click(stage.Find("buttonGetReward").gameObject));
		Play("wait 0.2");
		Assert.Equal(wStone + 10, ProjectData.wStoneSum);
		// Claiming the 10-stone reward changes the sixth record field from 1 to 2. That is how a
		// reload knows it was paid and keeps the button and stone icon hidden.
		Assert.Equal("2026.12.01&2000&1&1&1&2&100.0", PlayerPrefs.GetString("STAGE 1-2"));
		Assert.False(stage.Find("buttonGetReward").gameObject.activeSelf);
		Assert.False(stage.Find("wStone").gameObject.activeSelf);

		Play("load 2_Lobby", "wait 0.2");
		stage = Stages()[1].transform;
		Assert.False(stage.Find("buttonGetReward").gameObject.activeSelf);
		Assert.False(stage.Find("wStone").gameObject.activeSelf);
		Assert.Equal(wStone + 10, ProjectData.wStoneSum);
	}

	[Fact]
	public void CashMobTargetIsPickedPointedAtAndPaidWhenCaught()
	{
		ProjectData.currentConstellation = 2;
		ProjectData.statusCashMob = 0;
		ProjectData.cashMobConstellationNo = ProjectData.cashMobStageNo = 0;
		Lobby();
		Assert.True(Find("cashMobUi").activeSelf);
		// With statusCashMob 0 a target is picked: a constellation from 1 to the current 2, a
		// stage from 1 to 3, saved to PlayerPrefs.
		Assert.InRange(ProjectData.cashMobConstellationNo, 1, 2);
		Assert.InRange(ProjectData.cashMobStageNo, 1, 3);
		Assert.Equal(ProjectData.cashMobStageNo, PlayerPrefs.GetInt("stageNoForCashMob"));

		// Forcing target 1-2 while the map shows constellation 2 puts the marker at the left edge
		// with only the left arrow shown.
		ProjectData.cashMobConstellationNo = 1;
		ProjectData.cashMobStageNo = 2;
		Play("load 2_Lobby", "wait 0.5");
		Assert.True(Find("cashMobUi/leftArrow").activeSelf);
		Assert.False(Find("cashMobUi/rightArrow").activeSelf);
		Assert.Equal(new Vector3(-430f, 170f, 0f), Find("cashMobUi").transform.localPosition);
		// The goto button turns to Aries, hides itself and moves the marker onto stage 1-2.
		Play("click cashMobUi/buttonGotoCashMob", "wait 1.3");
		Assert.Equal("Aries", Text("labelConsteletionName").text);
		Assert.False(Find("cashMobUi/buttonGotoCashMob").activeSelf);
		Assert.Equal(Stages()[1].transform.localPosition, Find("cashMobUi").transform.localPosition);

		int cash = ProjectData.cashSum;
		// Status -1 marks the mob as caught. The next lobby pays 10 cash, hides the marker,
		// restarts the status at intervalCashMob in the encrypted entry and clears the saved
		// constellation.
		ProjectData.statusCashMob = -1;
		Play("load 2_Lobby", "wait 0.5");
		Assert.Equal(cash + 10, ProjectData.cashSum);
		Assert.False(Find("cashMobUi").activeSelf);
		Assert.Equal(ProjectData.intervalCashMob, ProjectData.statusCashMob);
		Assert.Equal(ProjectData.intervalCashMob.ToString(), SecurityPlayerPrefs.GetString("statusForCashMob", key));
		Assert.Equal(0, PlayerPrefs.GetInt("constellationNoForCashMob"));

		// Every constellation cleared: the target is still picked on the map (this seed drew past it).
		ProjectData.currentConstellation = 4;
		ProjectData.statusCashMob = 0;
		ProjectData.cashMobConstellationNo = 0;
		UnityEngine.Random.InitState(2);
		Play("load 2_Lobby", "wait 0.5");
		Assert.InRange(ProjectData.cashMobConstellationNo, 1, 3);
	}

	/// <summary>
	/// Dates the last meteor reward 30 minutes back, so the meteor is due.
	/// </summary>
	static void MeteorDue() { SecurityPlayerPrefs.SetString("timeMeteorReward", DateTime.Now.AddMinutes(-30).ToBinary().ToString(), key); }

	static int Asset(string type) { return type == "gem" ? ProjectData.gemSum : ProjectData.cashSum; }

	// Taps the meteor and reads the reward its popup offers.
	string OpenMeteor(out int amount)
	{
		Play("click buttonForMeteorReward");
		Assert.True(Find("popupMeteorReward").activeSelf);
		string type = Find("popupMeteorReward/gem").activeSelf ? "gem" : "cash";
		// A gem meteor offers 10 and a cash meteor 100.
		amount = type == "gem" ? 10 : 100;
		Assert.Equal("+" + amount, Text("popupMeteorReward/amountReward").text);
		return type;
	}

	[Fact]
	public void MeteorAppearsAfterItsCooldownAndPaysItsReward()
	{
		Lobby();
		Play("wait 1");
		// Nothing was dated back yet, so no meteor shows on a fresh lobby.
		Assert.False(Find("meteorForReward").activeSelf);
		MeteorDue();
		Play("wait 5");
		Assert.True(Find("meteorForReward").activeSelf);
		Assert.True(Find("buttonForMeteorReward").activeSelf);
		int amount;
		string type = OpenMeteor(out amount);
		Assert.False(Find("meteorForReward").activeSelf);
		int before = Asset(type);
		Play("click popupMeteorReward/Button_getReward", "wait 0.5");
		Assert.Equal(before + amount, Asset(type));
		Assert.False(Find("popupMeteorReward").activeSelf);
		Assert.True(ProjectData.buttonClick);
		// After collecting, the cooldown starts again and no meteor reappears within 5 seconds.
		Play("wait 5");
		Assert.False(Find("meteorForReward").activeSelf);
	}

	[Fact]
	public void MeteorRewardIsDoubledAfterARewardedVideoAndNothingIsPaidWhenNoneLoads()
	{
		MeteorDue();
		Lobby();
		Play("wait 1");
		int amount, shown = RewardBasedVideoAd.shown;
		string type = OpenMeteor(out amount);
		int before = Asset(type);
		// A successful video plays once more and pays twice the offered amount, then closes the
		// popup.
		Play("click popupMeteorReward/Button_rewardWithAd", "wait 0.5");
		Assert.Equal(shown + 1, RewardBasedVideoAd.shown);
		Assert.Equal(before + 2 * amount, Asset(type));
		Assert.False(Find("popupMeteorReward").activeSelf);

		// With no network no video loads: the count is unchanged, nothing is paid, and the popup
		// stays open with plain collection still enabled.
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			MeteorDue();
			Relaunch();
			Lobby();
			Play("wait 1");
			type = OpenMeteor(out amount);
			before = Asset(type);
			Play("click popupMeteorReward/Button_rewardWithAd", "wait 0.5");
			Assert.Equal(shown + 1, RewardBasedVideoAd.shown);
			Assert.Equal(before, Asset(type));
			Assert.True(Find("popupMeteorReward").activeSelf);
			Assert.Contains("enabled", Play("show popupMeteorReward/Button_getReward"));
		}
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
	}
}
