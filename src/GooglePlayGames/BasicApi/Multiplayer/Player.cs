/*
 * A multiplayer player is a user profile built from a display name, id and avatar URL.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Player : PlayGamesUserProfile
    {
        /// <summary>
        /// Internal, so only this assembly can create players; all three values go unchanged to the
        /// base profile.
        /// </summary>
        internal Player(string displayName, string playerId, string avatarUrl)
            : base(displayName, playerId, avatarUrl)
        {
        }
    }
}
