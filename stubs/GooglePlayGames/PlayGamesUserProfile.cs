// Stand-in for the Play Games SDK's player profile (GooglePlayGames.PlayGamesUserProfile).
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesUserProfile : IUserProfile
    {
        protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
            userName = displayName;
            id = playerId;
            AvatarURL = avatarUrl;
        }

        public string userName { get; }

        public string id { get; }

        public string AvatarURL { get; }
    }
}
