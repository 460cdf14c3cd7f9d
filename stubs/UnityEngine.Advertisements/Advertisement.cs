// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service here; ads are unsupported, never ready, and a show request fails.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported => false;
        public static bool isInitialized => false;
        public static bool IsReady(string placementId) => false;
        public static void Initialize(string gameId, bool testMode) { }   // unsupported: stays uninitialized
        public static void Show(string placementId, ShowOptions showOptions) => showOptions?.resultCallback?.Invoke(ShowResult.Failed);
    }
}
