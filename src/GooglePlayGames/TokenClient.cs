using System;

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Progress is a double, and the callback receives a bool outcome.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);

    internal interface TokenClient
    {
        /// <summary>
        /// There are two GetEmail overloads. One returns a string directly, and the other reports a
        /// status code and the email through a callback.
        /// </summary>
        string GetEmail();

        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        /// <summary>
        /// sets the text that would be displayed in a dialog that would be
        /// presented to the user if they have never granted consent for the scopes
        /// neede for server auth.
        /// </summary>
        /// <param name="rationale">Rationale.</param>
        void SetRationale(string rationale);
    }
}
