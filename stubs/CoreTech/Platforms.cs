// Stand-in for the studio framework's CoreTech.Platforms: the platform the app runs on and the store it was built for.
using System;
using UnityEngine;

namespace CoreTech
{
	public enum Platform
	{
		Unknown,
		Android,
		iOS,
	}

	public static class Platforms
	{
		/// Setting that names the store of an Android build ("Amazon", else Google Play).
		public const string STORE_SETTING = "GAME_STORE";

		public static Platform platform
		{
			get
			{
				switch (Application.platform)
				{
					case RuntimePlatform.Android: return Platform.Android;
					case RuntimePlatform.IPhonePlayer: return Platform.iOS;
					default: return Platform.Unknown;
				}
			}
		}

		public static bool IsiOS { get { return platform == Platform.iOS; } }

		public static bool IsAmazon
		{
			get { return platform == Platform.Android && string.Equals(Environment.GetEnvironmentVariable(STORE_SETTING), "Amazon", StringComparison.OrdinalIgnoreCase); }
		}
	}
}
