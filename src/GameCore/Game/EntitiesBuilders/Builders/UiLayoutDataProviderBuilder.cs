/*
 * Keeps the UI layout provider's selected mode in step with the layout mode in SharedData. It
 * applies the mode once on Build and again on every SharedData change, until Dispose unsubscribes.
 */
using System;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.UiLayoutDataProvider.Interfaces;
using GameCore.Shared;

namespace GameCore.Game.EntitiesBuilders.Builders
{
	public class UiLayoutDataProviderBuilder : IUiLayoutDataProviderBuilder, IDisposable
	{
		private readonly SharedData _sharedData;
		private readonly IUiLayoutDataProvider _uiLayoutDataProvider;
		
		public UiLayoutDataProviderBuilder(SharedData sharedData, IUiLayoutDataProvider uiLayoutDataProvider)
		{
			_sharedData = sharedData;
			_uiLayoutDataProvider = uiLayoutDataProvider;
		}
		
		public void Build()
		{
			_sharedData.OnChange += OnChangeSharedData;
			// Applies the current mode at once, because the OnChange handler fires only on later
			// changes.
			OnChangeSharedData();
		}
		
		private void OnChangeSharedData()
		{
			_uiLayoutDataProvider.SelectMode(_sharedData.GameUiLayoutMode);
		}

		/// <summary>
		/// Build must have run first, or there is no handler to remove.
		/// </summary>
		public void Dispose()
		{
			_sharedData.OnChange -= OnChangeSharedData;
		}
	}
}
