namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The type of starting parameter.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// The values start at 1, so 0 matches neither option.
        /// </summary>
        TopScores = 1,
        PlayerCentered = 2
    }
}
