/*
 * Picks the Play Games client: a DummyClient when running in the Unity editor, otherwise an
 * AndroidClient.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.Android;
    using GooglePlayGames.BasicApi;
    using UnityEngine;

    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            return (Application.isEditor ? ((IPlayGamesClient) new DummyClient()) : new AndroidClient());
        }
    }
}
