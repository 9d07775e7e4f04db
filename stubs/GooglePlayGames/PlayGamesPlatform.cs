// Stand-in for the Google Play Games plugin: the social platform that Social hands its calls to, over the client the factory picks.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		/// <summary>When set, the platform logs what it does.</summary>
		public static bool DebugLogEnabled = false;

		readonly IPlayGamesClient _client;

		PlayGamesPlatform(IPlayGamesClient client)
		{
			_client = client;
		}

		/// <summary>Makes a platform, with the client for this player, the active one of Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
			Social.Active = platform;
			Log("activated with " + platform._client.GetType().Name);
			return platform;
		}

		static void Log(string message)
		{
			if (DebugLogEnabled)
				Debug.Log("PlayGamesPlatform: " + message);
		}

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return _client.IsAuthenticated(); } }

		public void Authenticate(Action<bool> callback)
		{
			_client.Authenticate((bool success) => {
				Log("sign-in " + (success ? "succeeded" : "failed"));
				callback(success);
			});
		}

		/// <summary>Progress 100 (or more) unlocks the achievement; this client keeps no partial progress, so less fails.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Log("progress " + progress + " on " + achievementID);
			if (progress >= 100)
				_client.UnlockAchievement(achievementID, callback);
			else
				callback(false);
		}

		public void ShowAchievementsUI()
		{
			_client.ShowAchievementsUI();
		}
	}
}
