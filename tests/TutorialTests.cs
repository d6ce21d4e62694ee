// The first-play tutorial (7_Tutorial), the help pages (6_Help), the in-game information popups
// (3_inGame) and the stage maker tool (StageCreator).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	/// <summary>
	/// UiSound returns the name of the clip last set on the shared UI audio source, so it shows
	/// which sound a button played.
	/// </summary>
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	static string UiSound() { return SoundManager.instanceSoundManager.uiSound.clip.name; }

	void Swipe(int fromX, int toX)
	{
		// The drag starts on LabelPageNo, so the press lands inside the paged area.
		Play("press LabelPageNo " + fromX + " 900", "move " + toX + " 900", "release");
	}

	[Fact]
	public void HelpPagesByTypePageAndGoBackToLobby()
	{
		// Help type 2 opens the Rules tab, which has 3 pages, and hides the Control and Items
		// panels.
		ProjectData.HelpType = 2;
		Play("load 6_Help", "wait 0.1");
		Assert.Equal("1 / 3", Text("LabelPageNo"));
		Assert.Equal(Find("Tabs/ButtonRules").transform.localPosition, Find("SelectMark").transform.localPosition);
		Assert.False(Find("PanelControl").activeSelf);
		Assert.False(Find("PanelItems").activeSelf);
		// Paging stops at the last page: a third Next leaves 3 / 3.
		Play("click ButtonNext", "click ButtonNext", "click ButtonNext");
		Assert.Equal("3 / 3", Text("LabelPageNo"));
		Play("click ButtonPrevious", "wait 1");
		Assert.Equal("2 / 3", Text("LabelPageNo"));
		// The page slide is animated, so the panel reaches its x position only after the wait.
		Assert.InRange(Find("PanelGroup").transform.localPosition.x, 99f, 100f);
		// On the Rules tab this swipe leaves the page unchanged.
		Swipe(800, 300);
		Assert.Equal("2 / 3", Text("LabelPageNo"));

		Play("click ButtonItems");
		Assert.Equal("ui17", UiSound());
		// Items is a single page, so the page controls are hidden.
		Assert.Equal("1 / 1", Text("LabelPageNo"));
		Assert.False(Find("PageControl").activeSelf);
		Assert.True(Find("PanelItems").activeSelf);

		Play("click ButtonControl");
		// Each tab switch starts at page 1 and puts the panel back to x = 0.
		Assert.Equal("1 / 4", Text("LabelPageNo"));
		Assert.True(Find("PageControl").activeSelf);
		Assert.True(Find("PanelControl").activeSelf);
		Assert.Equal(0f, Find("PanelGroup").transform.localPosition.x);
		Swipe(800, 300);
		Swipe(800, 300);
		Assert.Equal("3 / 4", Text("LabelPageNo"));
		Swipe(300, 800);
		Assert.Equal("2 / 4", Text("LabelPageNo"));
		// A 200-pixel drag is too short to turn the page.
		Swipe(300, 500);
		Assert.Equal("2 / 4", Text("LabelPageNo"));
		// Going back to Rules starts again at page 1, so one Next gives 2 / 3.
		Play("click ButtonRules", "click ButtonNext");
		Assert.Equal("2 / 3", Text("LabelPageNo"));

		Play("click ButtonBack");
		Assert.Equal("ui12", UiSound());
		Play("wait 0.6");
		Assert.Equal("2_Lobby", Engine.loadedScene);
		// The escape key leaves for the lobby just as the Back button does.
		Play("load 6_Help", "key escape", "wait 0.6");
		Assert.Equal("2_Lobby", Engine.loadedScene);
	}

	[Fact]
	public void TutorialPagesFingerEffectAndStartToGame()
	{
		ProjectData.HelpType = 1;
		Play("load 7_Tutorial", "wait 0.2");
		Transform page = Find("PanelControl/Page3").transform;
		Transform effect = page.Find("EffectFingerTracking(Clone)");
		// The finger effect is spawned at the page's FingerMark position.
		Assert.Equal(page.Find("FingerMark").localPosition, effect.localPosition);
		Play("wait 1");
		// The page keeps spawning effects, and between one and three are present after a second.
		Assert.InRange(Enumerable.Range(0, page.childCount).Count(i => page.GetChild(i).name.StartsWith("Effect")), 1, 3);

		// Start stays disabled until the last page has been reached.
		Assert.False(Find("ButtonStart").GetComponent<UIButton>().isEnabled);
		Assert.False(Find("LabelItems").activeSelf);
		Play("click ButtonNext", "click ButtonNext", "click ButtonNext");
		Assert.Equal("4 / 5", Text("LabelPageNo"));
		Assert.False(Find("ButtonStart").GetComponent<UIButton>().isEnabled);
		Swipe(800, 300);
		Assert.Equal("5 / 5", Text("LabelPageNo"));
		Assert.True(Find("ButtonStart").GetComponent<UIButton>().isEnabled);
		Assert.True(Find("LabelItems").activeSelf);
		Assert.False(Find("LabelControls").activeSelf);
		Play("click ButtonPrevious", "wait 1");
		Assert.Equal("4 / 5", Text("LabelPageNo"));
		Assert.InRange(Find("PanelControl").transform.localPosition.x, 299f, 300f);
		Assert.True(Find("LabelControls").activeSelf);
		// Once the last page has been reached, Start stays enabled after going back.
		Assert.True(Find("ButtonStart").GetComponent<UIButton>().isEnabled);
		// Help type is read when a swipe happens, and with type 2 a swipe no longer turns the
		// tutorial pages.
		ProjectData.HelpType = 2;
		Swipe(800, 300);
		Assert.Equal("4 / 5", Text("LabelPageNo"));

		Play("click ButtonStart");
		Assert.Equal("ui10", UiSound());
		Assert.True(Find("Outro").activeSelf);
		// Start saves tutorial number 3 and shows the outro, and the scene changes only after 0.5
		// s.
		Assert.Equal(3, ProjectData.tutorialNo);
		Assert.Equal(3, PlayerPrefs.GetInt("tutorialNo"));
		Assert.Equal("7_Tutorial", Engine.loadedScene);
		Play("wait 0.5");
		Assert.Equal("3_inGame", Engine.loadedScene);
	}

	[Fact]
	public void InformationShowsOnItsStageAndStepAndMovesTheTutorialOn()
	{
		ProjectData.selectConstellation = 1;
		ProjectData.selectStage = 2;
		ProjectData.tutorialNo = 3;
		Play("load 3_inGame", "wait 0.1");
		// Stage 1-2 with tutorial 3 shows no information popup.
		Assert.Null(Find("InformationFirst"));
		ProjectData.selectStage = 1;
		ProjectData.tutorialNo = 2;
		// On stage 1-1 tutorial 2 shows nothing and keeps the number at 2.
		Play("load 3_inGame", "wait 1.5");
		Assert.False(Find("InformationFirst/Info1").activeSelf);
		Assert.Equal(2, ProjectData.tutorialNo);

		ProjectData.tutorialNo = 3;
		// With tutorial 3 the first information page appears between 0.9 and 1.1 s, and the number
		// moves to 4 and is saved.
		Play("load 3_inGame", "wait 0.9");
		Assert.False(Find("InformationFirst/Info1").activeSelf);
		Play("wait 0.2");
		Assert.True(Find("InformationFirst/Info1").activeSelf);
		Assert.Equal(4, ProjectData.tutorialNo);
		Assert.Equal(4, PlayerPrefs.GetInt("tutorialNo"));
		Play("click ButtonInfoNext1");
		Assert.False(Find("InformationFirst/Info1").activeSelf);
		Assert.False(Find("InformationFirst/Info2").activeSelf);
		Play("wait 0.3", "click ButtonInfoNext2", "wait 0.3");
		Assert.True(Find("InformationFirst/Info3").activeSelf);
		Play("click ButtonInfoClose");
		Assert.False(Find("InformationFirst/Info3").activeSelf);
		// Tutorial 4 no longer shows the information popup.
		Play("load 3_inGame", "wait 0.1");
		Assert.Null(Find("InformationFirst"));
	}

	[Fact]
	public void StageMakerWritesAStageTableEnemyManagerCanRead()
	{
		// A fixed seed makes the generated table the same on every run.
		UnityEngine.Random.InitState(1);
		// On a system whose locale writes a decimal comma, the table still uses points.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		// The culture is restored in finally so a failing load does not leak the comma culture
		// into other tests.
		try { Play("load StageCreator", "wait 0.1", "click ButtonMake"); }
		finally { CultureInfo.CurrentCulture = culture; }
		string table = Text("LabelLog");
		Assert.StartsWith("type,no,amount,interval,posX,rangeX,targetX,30\n", table);
		// The table is written under Resources/DataTable so CSVReader can load it by resource
		// path, and the file is deleted straight after reading.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "DataTable", "stageMadeByTool.csv");
		File.WriteAllText(file, table);
		List<Dictionary<string, object>> rows = CSVReader.Read("DataTable/stageMadeByTool");
		File.Delete(file);
		List<Dictionary<string, object>> info = CSVReader.Read("DataTable/enemyInfo");
		float time = 0f;
		int items = 0;
		foreach (Dictionary<string, object> row in rows)
		{
			string type = (string)row["type"];
			int no = (int)row["no"], amount = (int)row["amount"];
			float interval = (float)row["interval"], posX = (float)row["posX"], rangeX = (float)row["rangeX"], targetX = (float)row["targetX"];
			Assert.InRange(interval, 0f, 3f);
			Assert.InRange(posX, -25f, 25f);
			time += interval;
			if (type == "item")
			{
				items++;
				// An item row always has no 0, amount 1 and rangeX 1, and its targetX equals its
				// posX.
				Assert.Equal(new object[] { 0, 1, 1f, posX }, new object[] { no, amount, rangeX, targetX });
				continue;
			}
			// no indexes the enemyInfo rows of the same type in file order.
			Dictionary<string, object> enemy = info.Where(r => (string)r["type"] == type).ElementAt(no);
			Assert.InRange(amount, (int)enemy["amountMin"], (int)enemy["amountMax"]);
			Assert.Equal((float)enemy["rangeX"], rangeX);
			// An enemy either targets 35 or aims within ±25 on the side opposite its start: posX >
			// 0 requires targetX <= 0.
			Assert.True(targetX == 35f || Mathf.Abs(targetX) <= 25f && (posX > 0f) == (targetX <= 0f));
		}
		Assert.InRange(items, 1, 5);
		// Spawns run until playTime (30 s) has passed; a tick after the last gem slot writes no line.
		Assert.InRange(time, 22f, 32f);
	}
}
