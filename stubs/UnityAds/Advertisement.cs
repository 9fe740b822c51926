// Stands in for Unity Ads' UnityEngine.Advertisements.Advertisement. No ad is loaded, so no placement is ready and
// showing one fails; an ad a test has made ready is shown but skipped. Only tests change that, through the two hooks.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        // Test hooks: the placements that have an ad loaded, and how a shown ad ends.
        public static readonly HashSet<string> ReadyPlacements = new HashSet<string>();
        public static ShowResult ShownAdResult = ShowResult.Skipped;

        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return ReadyPlacements.Contains(placementId);
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            options?.resultCallback?.Invoke(IsReady(placementId) ? ShownAdResult : ShowResult.Failed);
        }
    }
}
