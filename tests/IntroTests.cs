/*
 * Drives the 1_Intro scene through GameTest's scripted Play steps, then checks ProjectData,
 * PlayerPrefs, the sound manager and the Engine state. A first launch must write the starting save
 * values. Later launches must read those values back, count the launch, and fill in the tenth
 * fighter and wingman when an older save lacks them. The other facts cover the fading music and
 * intro sounds, and the start touch that loads 2_Lobby even with time stopped. They also cover the
 * singleton managers surviving scene loads, deleting the save, and the analytics session calls on
 * pause, resume and quit.
 */
using System.Security.Cryptography;
using System.Text;
using IgaworksUnityAOS;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
	[Fact]
	public void FirstLaunchCreatesTheSaveData()
	{
		// connectApp counts launches, so 1 here marks the first one; the later test expects 2, 3
		// and 4 after each Relaunch.
		Assert.Equal(1, ProjectData.connectApp);
		Assert.Equal(1000, ProjectData.gemSum);
		Assert.Equal(100, ProjectData.fStoneSum);
		Assert.Equal(10, ProjectData.fighterLevel.Length);
		Assert.Equal(10, ProjectData.wingmanLevel.Length);
		Assert.Equal(1, ProjectData.fighterLevel[0]);
		Assert.Equal(-2, ProjectData.wingmanLevel[9]);
		Assert.Equal(1, ProjectData.currentConstellation);
		Assert.Equal(1, ProjectData.currentStage);
		Assert.Equal(5, ProjectData.countInfinityMode);
		Assert.Equal("English", ProjectData.optionLanguage);
	}

	[Fact]
	public void LaterLaunchReadsTheSaveBackAndCountsUp()
	{
		// Only the in-memory value is zeroed, so reading 1000 after Relaunch shows the amount came
		// back from the save and was not carried over in memory.
		ProjectData.gemSum = 0;
		Relaunch();
		Assert.Equal(2, ProjectData.connectApp);
		Assert.Equal(1000, ProjectData.gemSum);
		Relaunch();
		Assert.Equal(3, ProjectData.connectApp);

		// A save made before the tenth fighter and wingman existed: they start as on a first launch.
		int fighter = ProjectData.fighterLevel[9], wingman = ProjectData.wingmanLevel[9];
		// These entries are keyed by the UTF-8 text of the MD5 hash of their names, so the key is
		// built the same way here; without that, DeleteKey would remove nothing and the older-save
		// case would go untested.
		PlayerPrefs.DeleteKey(Encoding.UTF8.GetString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("statusFighter10"))));
		PlayerPrefs.DeleteKey(Encoding.UTF8.GetString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("statusWingman10"))));
		Relaunch();
		Assert.Equal(4, ProjectData.connectApp);
		// The relaunch must refill the two missing slots with the same values the first launch
		// gave them.
		Assert.Equal(fighter, ProjectData.fighterLevel[9]);
		Assert.Equal(wingman, ProjectData.wingmanLevel[9]);
	}

	[Fact]
	public void IntroFadesMusicInPlaysLaunchSoundAndTouchGoesToLobby()
	{
		SoundManager sound = SoundManager.instanceSoundManager;
		Assert.Equal("lobbyMusic", sound.ambientMusic.clip.name);
		// The music starts almost silent and fades in, reaching about 0.4 after the 3.5 seconds of
		// waits that follow.
		Assert.True(sound.ambientMusic.volume < 0.05f);
		Play("wait 1.5");
		Assert.Equal("ui21", sound.uiSound.clip.name);
		Play("wait 2");
		Assert.InRange(sound.ambientMusic.volume, 0.4f, 0.41f);
		Play("click ButtonStart");
		Assert.Equal("ui14", sound.uiSound.clip.name);
		// On the start click, BlockCollider turns on and the scene is still 1_Intro; 2_Lobby only
		// loads within the next 0.6 seconds.
		Assert.True(Find("IntroManager/BlockCollider").activeSelf);
		Assert.Equal("1_Intro", Engine.loadedScene);
		Play("wait 0.6");
		Assert.Equal("2_Lobby", Engine.loadedScene);
	}

	[Fact]
	public void TouchStartsEvenWhenTimeWasLeftPaused()
	{
		// With timeScale at zero, anything timed in scaled time would stall, yet the start click
		// must still reach the lobby within 0.6 seconds.
		Time.timeScale = 0f;
		Play("click ButtonStart", "wait 0.6");
		Assert.Equal("2_Lobby", Engine.loadedScene);
	}

	[Fact]
	public void SingletonsSurviveSceneLoadsAndSecondCopiesDestroyThemselves()
	{
		SoundManager sound = SoundManager.instanceSoundManager;
		Play("click ButtonStart", "wait 1");
		// Assert.True on a Unity object uses its bool conversion, which is false once the object
		// is destroyed, so each manager must outlive the move to 2_Lobby.
		Assert.True(sound);
		Assert.True(IAPManager.instanceIAPManager);
		Assert.True(AdMobManager.instanceAdmobManager);
		Assert.True(IGAWBootstrap.IGWManager);
		// Reloading 1_Intro brings in second copies of every manager; after 0.1 s exactly one of
		// each must remain, and the SoundManager must still be the original instance.
		Application.LoadLevel("1_Intro");
		Play("wait 0.1");
		Assert.Same(sound, SoundManager.instanceSoundManager);
		Assert.Single(Engine.FindAll<SoundManager>());
		Assert.Single(Engine.FindAll<AdMobManager>());
		Assert.Single(Engine.FindAll<IAPManager>());
		Assert.Single(Engine.FindAll<IGAWBootstrap>());
	}

	[Fact]
	public void DeletingTheSaveDataQuitsAndNextLaunchIsFirstAgain()
	{
		Play("wait 0.1", "click ButtonDeleteData");
		Assert.False(PlayerPrefs.HasKey("connectApp"));
		Assert.True(Engine.quitRequested);
		// Booting again over the cleared prefs must start the launch count from 1 again.
		Host.Game.Boot();
		Assert.Equal(1, ProjectData.connectApp);
	}

	[Fact]
	public void AnalyticsSessionFollowsTheAppGoingToBackgroundAndBack()
	{
		// Clearing the record first means only the calls made by pause, resume and quit are
		// compared, in that order.
		IgaworksUnityPluginAOS.recorded.Clear();
		Play("pause", "resume", "quit");
		Assert.Equal(new[] { "endSession", "startSession", "endSession" }, IgaworksUnityPluginAOS.recorded.ToArray());
	}
}
