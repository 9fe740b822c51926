/*
 * Banner ad contract covering initialize, show, hide and dispose.
 */
using System;

namespace PluginWrappers.Advertisings.Interfaces
{
    public interface IAdsBanner : IDisposable
    {
        void Show();
        void Hide();
        void Initialize();
    }
}
