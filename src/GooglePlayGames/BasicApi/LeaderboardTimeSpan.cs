namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The leaderboard timespan.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// The values start at 1 and AllTime is 3, so 0 is not a member.
        /// </summary>
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
