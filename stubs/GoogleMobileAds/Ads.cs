// Stand-in for the ad network plug-in that AdMobManager talks to (GoogleMobileAds.Api): written for
// this project, not the plug-in's code. A loaded rewarded video opens and rewards at once when
// shown; an interstitial shows; with no network nothing loads.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		public static int shown;
		bool loaded;

		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			if (!loaded && OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			shown++;
			Debug.Log("[ads] rewarded video shown");
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd
	{
		public static int shown;
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = Application.internetReachability != NetworkReachability.NotReachable; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			shown++;
			Debug.Log("[ads] interstitial shown");
		}
	}
}
