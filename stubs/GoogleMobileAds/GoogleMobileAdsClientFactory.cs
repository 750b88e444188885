// Stand-in for Google Mobile Ads' GoogleMobileAdsClientFactory: hands out the Android clients.
using GoogleMobileAds.Common;

namespace GoogleMobileAds
{
	public class GoogleMobileAdsClientFactory
	{
		public static IRewardBasedVideoAdClient BuildRewardBasedVideoAdClient() { return new Android.RewardBasedVideoAdClient(); }

		public static IInterstitialClient BuildInterstitialClient() { return new Android.InterstitialClient(); }
	}
}
