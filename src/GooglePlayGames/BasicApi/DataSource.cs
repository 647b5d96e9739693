namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Indicate the source of data to load in (for example, in
    /// LoadQuests or LoadEvents).
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// ReadCacheOrNetwork is 0, so it is the default value.
        /// </summary>
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }
}
