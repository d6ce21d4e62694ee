/*
 * Runs the game's Google Mobile Ads from one object that survives scene loads. In Start it loads a
 * rewarded video and an interstitial, and it passes the video's events as messages to the
 * gameManager object. After each game it decides whether an interstitial is due. The video is
 * reloaded each time one closes, and a new interstitial is requested after every due check.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Keeps one ad manager across scene loads. The screen that wants a rewarded video puts itself in
/// gameManager and gets VideoRewardOpend, CompleteVideoRewarded or RewardVideoFailedToLoad back.
/// CheckAdmobValue, asked after each game, shows an interstitial once admobRespawn games have gone
/// past admobRandom, unless no-ads was bought.
/// </summary>
public class AdMobManager : MonoBehaviour {

	public static AdMobManager instanceAdmobManager = null;

	public GameObject gameManager;

	public string rewardedVideoUnitId = "REWARDED_VIDEO_UNIT_ID_PLACEHOLDER";
	public string interstitialUnitId = "INTERSTITIAL_UNIT_ID_PLACEHOLDER";

	private RewardBasedVideoAd rewardBasedVideo;
	private InterstitialAd interstitial;

	/// <summary>
	/// The first instance stays; a later copy, such as one placed in a reloaded scene, destroys
	/// itself and returns before it reaches DontDestroyOnLoad.
	/// </summary>
	void Awake() {
		if (instanceAdmobManager == null) {
			instanceAdmobManager = this;
		} else if (instanceAdmobManager != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		RequestRewardBasedVideo();
		RequestInterstitial();
	}

	void OnDestroy() {
		// rewardBasedVideo is still null when Start never ran, so there are no handlers to remove.
		if (rewardBasedVideo == null) return;
		rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
	}

	void RequestRewardBasedVideo() {
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoUnitId);
	}

	void RequestInterstitial() {
		interstitial = new InterstitialAd(interstitialUnitId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void ShowRewardBasedVideoAd() {
		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
		} else {
			RequestRewardBasedVideo();
			if (rewardBasedVideo.IsLoaded())
				rewardBasedVideo.Show();
		}
	}

	public void CheckAdmobValue() {
		if (ProjectData.noAds == 1)
			return;

		ProjectData.admobRespawn++;
		// With admobRandom 3 the counter runs 1, 2, 3, 4, and the fourth game shows an ad and
		// resets to 0; if no ad is loaded, the count keeps rising and the next game tries again.
		if (ProjectData.admobRespawn > ProjectData.admobRandom) {
			if (interstitial.IsLoaded()) {
				interstitial.Show();
				ProjectData.admobRespawn = 0;
			}
			RequestInterstitial();
		}
		PlayerPrefs.SetInt("admobRespawn", ProjectData.admobRespawn);
	}

	void SendToScreen(string message) {
		// When no screen is set, or it has been destroyed, the message is dropped, and
		// DontRequireReceiver spares a screen that lacks the method.
		if (gameManager)
			gameManager.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
		SendToScreen("VideoRewardOpend");
	}

	void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		SendToScreen("CompleteVideoRewarded");
	}

	void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
		RequestRewardBasedVideo();
	}

	void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		SendToScreen("RewardVideoFailedToLoad");
	}
}
