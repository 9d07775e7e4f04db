using GooglePlayGames.BasicApi.Multiplayer;


namespace GooglePlayGames.BasicApi {
	/// Receives notifications that an invitation has been received.
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
