// Stand-in for the Google Play Games plugin: the device's client, signing in locally: it records and logs the achievements unlocked and each showing of their list.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.Android
{
	public class AndroidClient : IPlayGamesClient
	{
		/// <summary>The achievement ids unlocked, in order, by any client (as the service would keep them).</summary>
		public static readonly List<string> UnlockedAchievements = new List<string>();
		/// <summary>How many times the achievements list was shown.</summary>
		public static int AchievementsUIShown = 0;

		bool _signed_in = false;

		public void Authenticate(Action<bool> callback)
		{
			_signed_in = true;
			callback(true);
		}

		public bool IsAuthenticated()
		{
			return _signed_in;
		}

		/// <summary>Unlocks for a signed-in player; a signed-out one is refused.</summary>
		public void UnlockAchievement(string achievementId, Action<bool> callback)
		{
			if (_signed_in)
			{
				UnlockedAchievements.Add(achievementId);
				Debug.Log("Achievement unlocked: " + achievementId);
			}
			callback(_signed_in);
		}

		public void ShowAchievementsUI()
		{
			AchievementsUIShown++;
			Debug.Log("Achievements shown");
		}
	}
}
