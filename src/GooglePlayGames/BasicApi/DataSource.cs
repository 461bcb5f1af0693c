using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Data source for save games. Indicates where the data will be loaded from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// This option instructs the saved games API that it will first try to load from a locally
        /// cached version of the saved game. If that cached version is locked (that is, another game is
        /// loading it at this moment), the call is deemed to have failed will return a status code of
        /// Status.Timeout. This is used to prevent deadlocks.
        /// </summary>
        ReadCacheOrNetwork = 0,
        /// <summary>
        /// This option instructs the saved games API that it will read directly from the network.
        /// This will work only if the user has connectivity.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
