/*
 * Outcome passed to ad completion callbacks: failed, skipped or finished.
 */
namespace PluginWrappers.Advertisings.Emuns
{
    public enum EShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
