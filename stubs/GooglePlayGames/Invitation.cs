// Stand-in for the Google Play Games plugin: an invitation to a multiplayer game (src names it only as a delegate's parameter).
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
