// Stand-in for Unity Ads (UnityEngine.Advertisements); no ad network is reached. An ad is ready
// once initialized unless Advertisement.NoAd is set (by a test's own call, or UNITYADS_NO_AD=1 for
// the start); a shown ad plays at once to its end and its result comes on the next frame.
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
        public static bool NoAd = Environment.GetEnvironmentVariable("UNITYADS_NO_AD") == "1";
        private static bool s_Initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            s_Initialized = true;
        }

        public static bool IsReady()
        {
            return IsReady("video");
        }

        public static bool IsReady(string placementId)
        {
            return s_Initialized && !NoAd;
        }

        public static void Show(ShowOptions options)
        {
            Show("video", options);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            bool ready = IsReady(placementId);
            if (ready)
            {
                Console.WriteLine("[Unity Ads] " + placementId + " plays");
            }
            Host.Later(() => options.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed));
        }
    }
}
