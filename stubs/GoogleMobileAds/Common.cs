// Stand-in for Google Mobile Ads' client interfaces (GoogleMobileAds.Common).
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	public interface IRewardBasedVideoAdClient
	{
		/// <summary>
		/// The library's interface declares more events than this, such as OnAdLoaded.
		/// </summary>
		event EventHandler<Reward> OnAdRewarded;
		void CreateRewardBasedVideoAd();
		void LoadAd(AdRequest request, string ad_unit_id);
		bool IsLoaded();
		void ShowRewardBasedVideoAd();
	}

	public interface IInterstitialClient
	{
		event EventHandler<EventArgs> OnAdClosed;
		void CreateInterstitialAd(string ad_unit_id);
		void LoadAd(AdRequest request);
		bool IsLoaded();
		void ShowInterstitial();
	}
}
