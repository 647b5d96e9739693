namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The values start at 1, so a zeroed value is not a member.
        /// </summary>
        Public = 1,
        Social = 2,
    }
}
