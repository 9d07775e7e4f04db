using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi.Multiplayer {
	/// Receives notifications that a match is changed.
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
