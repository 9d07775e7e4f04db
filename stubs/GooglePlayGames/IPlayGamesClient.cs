// Stand-in for the Google Play Games plugin: what a client (the editor's or the device's) does for the platform.
using System;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback);
		bool IsAuthenticated();
		void UnlockAchievement(string achievementId, Action<bool> callback);
		void ShowAchievementsUI();
	}
}
