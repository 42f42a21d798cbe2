namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Identifies the requested data source
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Load from cache or network, whichever is available.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Load only from network.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
