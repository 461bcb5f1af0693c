/*
 * Describes player statistics as a set of getter methods. Stats.loadPlayerStats takes an API
 * client and a force-reload flag and returns a PendingResult. A result type carries the loaded
 * PlayerStats.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
        float getAverageSessionLength();

        float getChurnProbability();

        int getDaysSinceLastPlayed();

        int getNumberOfPurchases();

        int getNumberOfSessions();

        float getSessionPercentile();

        float getSpendPercentile();

        float getSpendProbability();

        float getHighSpenderProbability();

        float getTotalSpendNext28Days();
    }

    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
    }

    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();
    }
}
