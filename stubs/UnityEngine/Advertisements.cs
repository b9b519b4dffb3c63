// Stand-in for the Unity Ads service (UnityEngine.Advertisements): ads are always loaded; showing
// one displays nothing and reports it watched to the end, unless a test sets another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        /// <summary>Not part of the service: the result a test wants the next shows to report.</summary>
        public static ShowResult resultForTests = ShowResult.Finished;
        public static int shown;
        public static bool IsReady(string placementId = null) { return true; }
        public static void Show(string placementId = null, ShowOptions options = null)
        {
            shown++;
            options?.resultCallback?.Invoke(resultForTests);
        }
    }
}
