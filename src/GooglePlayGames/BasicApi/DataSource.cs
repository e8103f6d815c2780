namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The possible sources of data for play games GetStats call.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Indicates the stat data should prefer cache, but will fallback to network if necessary.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Indicates the stat data should only be read from the network.
        /// </summary>
        ReadNetworkOnly
    };
}
