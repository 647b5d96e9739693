namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The event visibility.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is not visible even to friends of the player.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event is visible to friends of the player.
        /// </summary>
        Revealed = 2
    }
}
