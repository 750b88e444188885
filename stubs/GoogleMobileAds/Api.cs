// Stand-in for Google Mobile Ads' public API (GoogleMobileAds.Api): requests, rewards, sizes, positions and the banner view.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class AdSize
	{
		/// Screen-wide, height by screen size.
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition
	{
		Top,
		Bottom,
	}

	/// A banner: it loads when asked; showing and hiding go to the log.
	public class BannerView
	{
		private readonly string m_ad_unit_id;
		private bool m_loaded;

		public BannerView(string ad_unit_id, AdSize size, AdPosition position)
		{
			m_ad_unit_id = ad_unit_id;
		}

		public void LoadAd(AdRequest request) { m_loaded = true; }
		public void Show() { Debug.Log("Banner " + m_ad_unit_id + (m_loaded ? " shown" : " not loaded, not shown")); }
		public void Hide() { Debug.Log("Banner " + m_ad_unit_id + " hidden"); }
	}
}
