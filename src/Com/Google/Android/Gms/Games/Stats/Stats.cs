namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// A port of the com.google.android.gms.games.stats.PlayerStats java class
    /// to C#.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// Loads the current player's stats.
        /// </summary>
        /// <returns>The player stats.</returns>
        /// <param name="arg_GoogleApiClient_1">API client.</param>
        /// <param name="arg_bool_2">Whether or not to reload from server.</param>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
            Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1,
            bool arg_bool_2);
    }
}
