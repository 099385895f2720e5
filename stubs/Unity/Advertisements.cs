// Stands in for Unity Ads (UnityEngine.Advertisements): an ad shown ends at once, watched to the end.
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string appId, bool testMode)
        {
            // testMode is ignored here; in Unity Ads it makes the service serve test ads.
            isInitialized = true;
            Debug.Log("Ads: initialized " + appId);
        }

        public static bool isReady(string zoneId) { return isInitialized; }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Ads: shown " + zoneId);
            if (options != null && options.resultCallback != null)
                options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
