// Stand-in for the Google Play Games plugin: a turn-based match (src names it only as a delegate's parameter).
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}
}
