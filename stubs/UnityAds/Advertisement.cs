// Stands in for Unity Ads' UnityEngine.Advertisements.Advertisement. No ad is loaded, so no placement is ready and
// showing one fails.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return false;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            options?.resultCallback?.Invoke(ShowResult.Failed);
        }
    }
}
