// Stand-in for Unity's Social API (UnityEngine.Social, ISocialPlatform, ILocalUser) and its local platform.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievement_id, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	/// Unity's default platform: a local user that signs in at once, achievements kept in memory.
	public class Local : ISocialPlatform, ILocalUser
	{
		private readonly Dictionary<string, double> m_progress = new Dictionary<string, double>();

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get; protected set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}

		/// Fails while no user is signed in; progress never goes down.
		public void ReportProgress(string achievement_id, double progress, Action<bool> callback)
		{
			if (authenticated)
			{
				double old;
				m_progress.TryGetValue(achievement_id, out old);
				m_progress[achievement_id] = Math.Max(old, progress);
			}
			if (callback != null) callback(authenticated);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements " + string.Join(", ", m_progress));
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievement_id, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievement_id, progress, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}
	}
}
