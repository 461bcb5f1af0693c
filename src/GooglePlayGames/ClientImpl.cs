/*
 * Declares internal contracts for a platform client. A token client returns the email, access
 * token and ID token, some directly and some through callbacks. There is also a progress-report
 * delegate, and a factory that creates token clients and platform configuration and loads player
 * stats.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

namespace GooglePlayGames
{
    internal interface TokenClient
    {
        string GetEmail();

        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface IClientImpl
    {

        TokenClient CreateTokenClient(string playerId, bool reset);

        PlatformConfiguration CreatePlatformConfiguration();

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }
}
