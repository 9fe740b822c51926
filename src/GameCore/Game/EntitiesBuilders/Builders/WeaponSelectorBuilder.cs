/*
 * Builds two weapon selectors for the local player, one for the default UI layout and one for the
 * alternate layout. Each has its own prefab instance, view and WeaponSelector logic. The layout
 * mode in SharedData decides which selector is active. Switching to one hides the other, rebinds
 * IWeaponSelector in the DI container to it, refreshes its view and exposes it as
 * CurrentWeaponSelector. The switch runs on Build and on every SharedData change until Dispose.
 * Dependencies are resolved from the container inside Build, not taken through the constructor.
 */
using System;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers;
using GameCore.Game.Characters.Weapons.WeaponSelector.Enums;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Views;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using General.ResourceProviders.Interfaces;
using MVC;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace GameCore.Game.EntitiesBuilders.Builders
{
	public class WeaponSelectorBuilder : IWeaponSelectorBuilder, IDisposable
	{
		private const string DefaultSelectorPrefabName = "WeaponSelectorDefault";
		private const string AlternateSelectorPrefabName = "WeaponSelectorAlternate";
		
		/// <summary>
		/// Null until Build has run, and also when the layout mode matches neither case in
		/// UpdateWeaponSelector.
		/// </summary>
		public IWeaponSelector CurrentWeaponSelector { get; private set; }
		
		private readonly DiContainer _container;
		
		private IPlayer _localPlayer;
		private SharedData _sharedData;
		private IResourceProvider _resourceProvider;
		private GameMonoBehaviorStorage _monoBehaviourStorage;

		private IWeaponSelector _defaultSelector;
		private IWeaponSelector _alternateSelector;
		private GameObject _defaultSelectorObject;
		private GameObject _alternateSelectorObject;
		private WeaponSelectorViewDefault _defaultSelectorView;
		private WeaponSelectorViewAlternate _alternateSelectorView;
		
		public WeaponSelectorBuilder(DiContainer container)
		{
			_container = container;
		}

		/// <summary>
		/// Build must run before Dispose, because Dispose uses the _sharedData field that is
		/// assigned here.
		/// </summary>
		public void Build(IPlayer localPlayer)
		{
			_localPlayer = localPlayer;
			_sharedData = _container.Resolve<SharedData>();
			_resourceProvider = _container.Resolve<IResourceProvider>();
			_monoBehaviourStorage = _container.Resolve<GameMonoBehaviorStorage>();
			// Both selectors are built before subscribing, because UpdateWeaponSelector touches
			// both objects.
			BuildDefaultSelector();
			BuildAlternateSelector();
			_sharedData.OnChange += UpdateWeaponSelector;
			UpdateWeaponSelector();
		}
		
		private void BuildDefaultSelector()
		{
			// The prefab is instantiated under the storage's selector parent.
			_defaultSelectorObject = Object.Instantiate(_resourceProvider.LoadAsset<GameObject>(DefaultSelectorPrefabName), _monoBehaviourStorage.WeaponSelectorParent);
			// The object is deactivated straight away, so neither selector shows until
			// UpdateWeaponSelector picks one.
			_defaultSelectorObject.SetActive(false);
			_defaultSelectorView = _defaultSelectorObject.GetComponent<WeaponSelectorViewDefault>();
			
			_defaultSelector = new WeaponSelector(_container.Resolve<IWeaponDataProvider>(), _container.Resolve<IWeaponDefaultSelector>());
			// The view is bound before Initialize, so the selector has a view to drive once it is
			// set up for the player.
			_defaultSelector.Bind<EWeaponSelectorLogicUnit>(_defaultSelectorView);
			_defaultSelector.Initialize(_localPlayer);
		}
		
		private void BuildAlternateSelector()
		{
			_alternateSelectorObject = Object.Instantiate(_resourceProvider.LoadAsset<GameObject>(AlternateSelectorPrefabName), _monoBehaviourStorage.WeaponSelectorParent);
			_alternateSelectorObject.SetActive(false);
			_alternateSelectorView = _alternateSelectorObject.GetComponent<WeaponSelectorViewAlternate>();
			
			// A separate WeaponSelector instance lets each layout keep its own logic bound to its
			// own view.
			_alternateSelector = new WeaponSelector(_container.Resolve<IWeaponDataProvider>(), _container.Resolve<IWeaponDefaultSelector>());
			_alternateSelector.Bind<EWeaponSelectorLogicUnit>(_alternateSelectorView);
			_alternateSelector.Initialize(_localPlayer);
		}
		
		private void UpdateWeaponSelector()
		{
			// If the mode is neither the default nor the alternate layout, nothing changes and
			// CurrentWeaponSelector keeps its previous value, which is null on the first call.
			if (_sharedData.GameUiLayoutMode == Enums.EGameUiLayoutMode.UiLayoutDefault)
			{
				// The other selector is hidden first, so the two are never active at the same
				// time.
				_alternateSelectorObject.SetActive(false);
				// Rebinding affects only later resolutions of IWeaponSelector. Objects that
				// resolved it earlier keep the instance they got.
				_container.Rebind<IWeaponSelector>().FromInstance(_defaultSelector);
				_defaultSelectorObject.SetActive(true);
				// The view is refreshed after activation so it shows the player's current weapons
				// right away.
				_defaultSelector.UpdateView();
				CurrentWeaponSelector = _defaultSelector;
				return;
			}
			
			if (_sharedData.GameUiLayoutMode == Enums.EGameUiLayoutMode.UiLayoutAlternate)
			{
				_defaultSelectorObject.SetActive(false);
				_container.Rebind<IWeaponSelector>().FromInstance(_alternateSelector);
				_alternateSelectorObject.SetActive(true);
				_alternateSelector.UpdateView();
				CurrentWeaponSelector = _alternateSelector;
			}
		}
		
		public void Dispose()
		{
			_sharedData.OnChange -= UpdateWeaponSelector;
		}
	}
}
