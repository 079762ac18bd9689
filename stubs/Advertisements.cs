// Stand-in for Unity Ads (namespace UnityEngine.Advertisements): no ad network is reached. An ad is
// ready once the service is initialized; Show prints the placement and, as no ad can play here,
// reports the ad as watched to the end.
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
        static bool initialized;

        /// <summary>What a shown ad reports; a test may set another.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId) { initialized = true; }

        public static bool isReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions options = null)
        {
            Console.WriteLine("Advertisement.Show " + placementId);
            if (options != null)
                options.resultCallback(result);
        }
    }
}
