namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// A port of the PlayerStatsResult java class to C#.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// The Player stats.
        /// </summary>
        /// <returns>The player stats.</returns>
        PlayerStats getPlayerStats();
    }
}
