// Stand-in for the Unity Ads SDK: ready once initialised while Advertisement.HasAdsToFill; a show prints one line.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool HasAdsToFill = true;

        public static bool isSupported
        {
            // Always true here, unlike the real SDK on platforms it does not support.
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized && HasAdsToFill;
        }

        public static bool IsReady(string placementId)
        {
            return IsReady();
        }

        public static void Show(ShowOptions showOptions)
        {
            Show("video", showOptions);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Action<ShowResult> callback = showOptions?.resultCallback;
            if (!IsReady(placementId))
            {
                callback?.Invoke(ShowResult.Failed);
                return;
            }
            Console.WriteLine("[ads] Unity Ads " + placementId);
            // A shown ad always reports Finished here, never Skipped.
            callback?.Invoke(ShowResult.Finished);
        }
    }
}
