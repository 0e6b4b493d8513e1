// Stand-in for the ad service (UnityEngine.Advertisements): no ad is shown; Show answers at once
// with the result the host chose.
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
        // The host's choice for the next ad.
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => true;
        public static void Show(string placementId, ShowOptions options) => options.resultCallback(result);
    }
}
