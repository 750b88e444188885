// Stand-in for Unity Ads (UnityEngine.Advertisements): once initialized every placement is ready, and a shown ad plays
// to its end on the next frame and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
		public bool pause;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get; private set; }

		public static void Initialize(string game_id, bool test_mode)
		{
			isInitialized = true;
		}

		public static bool isReady(string placement_id)
		{
			return isInitialized && !isShowing;
		}

		public static void Show(string placement_id, ShowOptions options)
		{
			Action<ShowResult> callback = options != null ? options.resultCallback : null;
			if (!isReady(placement_id))
			{
				if (callback != null) callback(ShowResult.Failed);
				return;
			}
			isShowing = true;
			SdkCallbacks.post(() =>
			{
				isShowing = false;
				if (callback != null) callback(ShowResult.Finished);
			});
		}
	}
}
