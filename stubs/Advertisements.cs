// Stand-in for Unity Ads: no network; an ad is ready and finishes unless a test changes the settings.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool StandInReady = true;
        public static ShowResult StandInResult = ShowResult.Finished;
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static bool isShowing => false;
        public static void Initialize(string gameId, bool testMode = false) { isInitialized = true; }
        public static bool IsReady(string placementId = null) => StandInReady;
        // The ad "plays" at once: the callback gets the result before Show returns.
        public static void Show(string placementId = null, ShowOptions options = null) =>
            options?.resultCallback?.Invoke(StandInReady ? StandInResult : ShowResult.Failed);
    }
}
