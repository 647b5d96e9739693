using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The client for the events service.
    /// <para>
    /// Events are significant occurrences that a player triggers in a game. You can use the Play Games
    /// service to record the number of times an event occurs and display this information to the player.
    /// </para>
    /// <para>
    /// Event IDs are defined by you in the Google Play Developer Console as a string. When you create
    /// your events, you define the ID for each one and specify the display properties and conditions
    /// needed to unlock the event. After you publish your game, event IDs cannot be changed.
    /// </para>
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Increments an event. Events are significant occurrences that a player triggers in a game. You
        /// can use the  service to record the number of times an event occurs and display this information
        /// to the player.
        /// </summary>
        /// <param name="eventId">The ID of the event to be incremented.</param>
        /// <param name="stepsToIncrement">The number of steps to increment this event by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);

        /// <summary>
        /// Loads a specific event for the currently signed-in player from the server.
        /// </summary>
        /// <param name="eventId">The ID of the event to return.</param>
        /// <param name="source">Load source for the event data.</param>
        /// <param name="callback">A callback to handle an event result.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Loads all of the events for the currently signed-in player from the server.
        /// </summary>
        /// <param name="source">Load source for the events.</param>
        /// <param name="callback">A callback to handle loaded events.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
    }
}
