/*
 * Ad formats with power-of-two values, so several fit in one bitmask, for example Banner|Rewarded
 * = 6.
 */
namespace PluginWrappers.Advertisings.Emuns
{
    public enum EAdsType
    {
        Interstitial = 1,
        Banner = 2,
        Rewarded = 4,
        Offerwall = 8
    }
}
