// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). An ad service is not rebuilt: there is no network
// here, so a load never answers and IsLoaded stays false. Only a test's own call (TestLoad) makes an ad load,
// so that the game's reward path can be tested.
using System;
using System.Collections.Generic;

#pragma warning disable CS0067 // an interstitial never loads, and a load never fails or leaves the app here: those events are never raised

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private readonly List<string> mTestDevices;

		AdRequest(List<string> testDevices) { mTestDevices = testDevices; }

		public class Builder
		{
			private readonly List<string> mTestDevices = new List<string>();

			public Builder AddTestDevice(string deviceId)
			{
				mTestDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() => new AdRequest(new List<string>(mTestDevices));
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class BannerView
	{
		/// <summary>Every banner made, so a test can see whether it is shown.</summary>
		public static readonly List<BannerView> Created = new List<BannerView>();

		public bool IsShown { get; private set; }

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			Created.Add(this);
		}

		public void LoadAd(AdRequest request) { }
		public void Show() { IsShown = true; }
		public void Hide() { IsShown = false; }

	}

	public class InterstitialAd
	{
		public static readonly List<InterstitialAd> Created = new List<InterstitialAd>();

		public int ShowRequests { get; private set; }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) { Created.Add(this); }

		public void LoadAd(AdRequest request) { }
		public bool IsLoaded() => false;
		public void Show() { ShowRequests++; }
		public void Destroy() { }

		/// <summary>Test hook: the shown ad is closed.</summary>
		public void TestClose() => OnAdClosed?.Invoke(this, EventArgs.Empty);

	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		private bool mLoaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request, string adUnitId) { }
		public bool IsLoaded() => mLoaded;

		// 보고 나면 보상, 닫힘 순서
		public void Show()
		{
			if (!mLoaded) return;
			mLoaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Test hook: the pending request loads.</summary>
		public void TestLoad()
		{
			mLoaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

	}
}
