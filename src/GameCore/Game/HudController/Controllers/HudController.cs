/*
 * Forwards HUD commands to the view through a binder. Each public method sends binder events,
 * packing element names together with their state, anchors or position into KeyValuePair payloads.
 * BinderInitialize must run first, because every other method uses the binder. Initialize passes
 * the config's debug-build flag to the view.
 */
using System.Collections.Generic;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.HudController.Controllers
{
	public class HudController : IHudController
	{
		private readonly IConfigsProvider _configsProvider;
		private IBinder<EHudControllerLogicUnit> _binder;

		public HudController(IConfigsProvider configsProvider)
		{
			_configsProvider = configsProvider;
		}
		
		public void BinderInitialize(IBinder<EHudControllerLogicUnit> binder)
		{
			_binder = binder;
		}

		public void Initialize()
		{
			bool isDebugBuild = _configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild);
			_binder.InvokeEvent(EHudControllerLogicUnit.InitializeView, isDebugBuild);
		}
		
		public void ShowAllElements()
		{
			_binder.InvokeEvent(EHudControllerLogicUnit.ShowAllElements, null);
		}

		public void HideAllElements()
		{
			_binder.InvokeEvent(EHudControllerLogicUnit.HideAllElements, null);
		}

		public void ActivateHudRoot()
		{
			_binder.InvokeEvent(EHudControllerLogicUnit.ActivateHudRoot, null);
		}

		public void DeactivateHudRoot()
		{
			_binder.InvokeEvent(EHudControllerLogicUnit.DeactivateHudRoot, null);
		}

		public void SetElementState(EHudControllerElement elementName, bool state)
		{
			var dictionary = new KeyValuePair<EHudControllerElement, bool>(elementName, state);
			_binder.InvokeEvent(EHudControllerLogicUnit.SetElementState, dictionary);
		}

		public void SetElementAnchors(EHudControllerElement elementName, Vector2 anchorMin, Vector2 anchorMax)
		{
			// Anchors are sent as a nested pair: the element name, then the pair (anchorMin,
			// anchorMax).
			var dictionary = new KeyValuePair<EHudControllerElement, KeyValuePair<Vector2, Vector2>>(elementName, new KeyValuePair<Vector2, Vector2>(anchorMin, anchorMax));
			_binder.InvokeEvent(EHudControllerLogicUnit.SetElementAnchors, dictionary);
		}

		public void SetElementAnchoredPosition(EHudControllerElement elementName, Vector2 position)
		{
			var dictionary = new KeyValuePair<EHudControllerElement, Vector2>(elementName, position);
			_binder.InvokeEvent(EHudControllerLogicUnit.SetElementAnchoredPosition, dictionary);
		}

		/// <summary>
		/// Shows or hides the aim, shot and reload buttons together by sending three separate
		/// element events.
		/// </summary>
		public void SetWeaponButtonsState(bool state)
		{
			SetElementState(EHudControllerElement.AimButton, state);
			SetElementState(EHudControllerElement.ShotButton, state);
			SetElementState(EHudControllerElement.ReloadButton, state);
		}
	}
}
