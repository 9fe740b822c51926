/*
 * Fulfils the banner interface for the IronSource controller. The constructor keeps neither
 * argument, and every method has an empty body.
 */
using PluginWrappers.Advertisings.Interfaces;
using Unity.API.Interfaces;

namespace PluginWrappers.Advertisings.IronSourceSDK
{
	public class IronSourceBanner : IAdsBanner
	{
		public IronSourceBanner(IronSource agent, IUnityAPI unityAPI)
		{
		}

		public void Initialize()
		{
		}

		public void Show()
		{
		}

		public void Hide()
		{
		}

		public void Dispose()
		{
		}
	}
}
