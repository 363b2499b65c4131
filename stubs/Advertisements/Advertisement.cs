// Stand-in for Unity Ads (UnityEngine.Advertisements): Advertisement, ShowOptions and ShowResult.
// Supported everywhere; placements are ready once initialized, and a shown ad plays to the end.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static string gameId;
        private static bool testMode;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            if (string.IsNullOrEmpty(gameId))
            {
                Console.WriteLine("[UnityAds] cannot initialize without a game id");
                return;
            }
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && !string.IsNullOrEmpty(placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine("[UnityAds] " + placementId + (result == ShowResult.Finished
                ? " shown to the end (game " + gameId + (testMode ? ", test mode)" : ")")
                : " not ready"));
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
