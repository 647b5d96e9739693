using System;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// This is an internal seam for platform setup, so only this assembly can implement it.
    /// </summary>
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        /// <summary>
        /// Builds a token client for playerId and forwards the reset flag as given.
        /// </summary>
        TokenClient CreateTokenClient(string playerId, bool reset);

        /// <summary>
        /// Retrieves the current player's statistics. 
        /// </summary>
        /// <param name="apiClientPtr">The API client to use to retrieve
        /// the statistics</param>
        /// <param name="callback">Callback to invoke upon completion.</param>
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
