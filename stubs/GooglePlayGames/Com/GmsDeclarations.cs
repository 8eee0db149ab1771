// Stand-in for the Play Games SDK's Android bridge types that the game's copied SDK files name
// (Com.Google.Android.Gms.Common.Api, Com.Google.Android.Gms.Games.Stats): declarations only.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
