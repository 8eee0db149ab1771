/*
 * Defines the handler for a received multiplayer invitation, with a flag saying whether it should
 * be accepted automatically.
 */
namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
