/*
 * Rewarded ad contract with a readiness flag, an initialize call, and a show call with a result
 * callback.
 */
using System;
using PluginWrappers.Advertisings.Emuns;

namespace PluginWrappers.Advertisings.Interfaces
{
    public interface IAdsRewarded : IDisposable
    {
        bool IsReady { get; }

        void Show(Action<EShowResult> onComplited);
        void Initialize();
    }
}
