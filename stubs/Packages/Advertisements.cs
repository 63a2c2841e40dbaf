// Plain stand-in for the UnityEngine.Advertisements service: not the real package. No ad is
// shown; each call logs one line and every ad reports that it finished.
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
        public static bool isSupported { get { return true; } }

        public static void Initialize(string appId, bool testMode)
        {
            Host.Write("Advertisement.Initialize " + appId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Host.Write("Advertisement.Show " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
