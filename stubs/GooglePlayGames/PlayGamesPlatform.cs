// Stand-in for Google Play Games' PlayGamesPlatform: a signed-in player's achievements, kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		private static PlayGamesPlatform s_instance;

		private readonly Dictionary<string, int> m_steps = new Dictionary<string, int>();

		public static PlayGamesPlatform Instance { get { return s_instance ?? (s_instance = new PlayGamesPlatform()); } }

		/// Makes this the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut()
		{
			authenticated = false;
		}

		/// Fails while no player is signed in.
		public void IncrementAchievement(string achievement_id, int steps, Action<bool> callback)
		{
			if (authenticated)
			{
				int old;
				m_steps.TryGetValue(achievement_id, out old);
				m_steps[achievement_id] = old + steps;
			}
			if (callback != null) callback(authenticated);
		}
	}
}
