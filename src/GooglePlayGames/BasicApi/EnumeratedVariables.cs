/// <summary>
/// Holds the game's shared enumerations: colors, more-games thumbnail and layout choices, game
/// modes and screens, the kinds of network call, player, group and game states, log levels, banner
/// position, and Play Games data-source and leaderboard options.
/// </summary>
public enum Colors1 { RED=0,GREEN=1,BLUE=2,BLACK=3,WHITE=4 ,CYAN,YELLOW};
public enum MOREGAMES_THUMBNAIL_LOGIC { RANDOM, STATIC };
public enum MOREGAMES_ORIENTATION { HORIZONTAL, VERTICAL };
/// <summary>
/// ONLINE_MULTIPLAYER_PLAY_WITH_FRIEND is an alias with the same value as PLAY_WITH_FRIEND (0). The
/// two compare equal, so a switch cannot have a separate case for each.
/// </summary>
public enum GameMode { PLAY_WITH_FRIEND, ONLINE_MULTIPLAYER, NULL, ONLINE_MULTIPLAYER_PLAY_WITH_FRIEND = PLAY_WITH_FRIEND }
public enum GameStates { MAINMENU, INGAME, SELECT_LOCAL_PLAYER, SELECT_COMPUTER_PLAYER, ONLINE_MULTIPLAYER, MODE_SCREEN, QUIT, EXIT, WHEEL_SCREEN, UPDATE_PROFILE_SCREEN, WHEEL_COIN_SCREEN, GAME_COMPLETE, PLAYER_READY, TOURNAMENTS, LEADERBORD, MYPROFILE, INVITEFRIENDS, AGREEMENT, STATIC_SCREEN, NULL }
public enum MethodToCall { GET_OPPONENTS_DETAILS, SHOW_DICE_VALUE, MOVE_OPPONENT_PLAYERS, SHOW_ROOM_CODE, GIVE_NEXT_CHANCE, PLAYER_LEFT, SHOW_MESSAGE, PLAYER_READY, ROOM_NOT_FOUND, SHOW_GIFT, SHOW_PLAYERS_IN_ROOM,NULL }
public enum CurrentPlayingGroup { RED, GREEN, YELLOW, BLUE, NULL };
public enum PlayerState { OUT, PASS, MOVING, IDLE, STOP, HOME_LANE }
public enum GroupState { PASSED }
public enum GameState { IDLE, PLAY, MOVING, GAME_OVER, GAME_PAUSE, };

public enum LOG_TYPE
{
    ERROR,
    WARNING,
    NORMAL

}


public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource {
        /// <summary>
        /// Because this member is 0, ReadCacheOrNetwork is the value of an uninitialized
        /// DataSource.
        /// </summary>
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }
    public enum LeaderboardStart {
        /// <summary>
        /// Values start at 1, so default(LeaderboardStart), which is 0, matches no named member.
        /// </summary>
        TopScores = 1,
        PlayerCentered = 2,
    }
    public enum LeaderboardCollection {
        Public = 1,
        Social = 2,
    }
}
