// Stand-in for Google Mobile Ads' Android clients (GoogleMobileAds.Android): an ad loads when asked, and a shown ad
// plays to its end on the next frame, raising its reward (rewarded video) or closed (interstitial) event.
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Android
{
	public class RewardBasedVideoAdClient : IRewardBasedVideoAdClient
	{
		private bool m_loaded;

		public event EventHandler<Reward> OnAdRewarded;

		public void CreateRewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string ad_unit_id) { m_loaded = true; }

		public bool IsLoaded() { return m_loaded; }

		public void ShowRewardBasedVideoAd()
		{
			if (!m_loaded) return;
			m_loaded = false;
			SdkCallbacks.post(() =>
			{
				if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
			});
		}
	}

	public class InterstitialClient : IInterstitialClient
	{
		private bool m_loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public void CreateInterstitialAd(string ad_unit_id) { }

		public void LoadAd(AdRequest request) { m_loaded = true; }

		public bool IsLoaded() { return m_loaded; }

		public void ShowInterstitial()
		{
			if (!m_loaded) return;
			m_loaded = false;
			SdkCallbacks.post(() =>
			{
				if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
			});
		}
	}

	/// Loads when asked; nothing shows it.
	public class BannerClient
	{
		public bool IsLoaded { get; private set; }

		public void LoadAd(AdRequest request) { IsLoaded = true; }
	}
}
