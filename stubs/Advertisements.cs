// Stand-in for the Unity Ads service (UnityEngine.Advertisements), not rebuilt: an ad is always
// ready, and showing one writes a log line and reports at once that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options = null)
        {
            Debug.Log("[ad] " + placementId + " shown");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
