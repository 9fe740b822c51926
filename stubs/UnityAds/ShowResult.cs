// Stands in for Unity Ads' UnityEngine.Advertisements.ShowResult (the game casts it to its EShowResult, same order).
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
