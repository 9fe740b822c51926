/*
 * Hides the sniper, action, airdrop, aid kit and armor HUD elements and then initializes the HUD.
 * It then hooks the player's weapon changes so that the fist attack button and the weapon buttons
 * swap visibility.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;

namespace GameCore.Game.EntitiesBuilders.Builders
{
	public class HudControllerBuilder : IHudControllerBuilder
	{
		private readonly IHudController _hudController;

		public HudControllerBuilder(IHudController hudController)
		{
			_hudController = hudController;
		}
		
		public void Build(IPlayer player)
		{
			// These states are set before Initialize, so the HUD starts with these elements
			// hidden.
			_hudController.SetElementState(EHudControllerElement.SniperScope, false);
			_hudController.SetElementState(EHudControllerElement.ShotButtonForSniper, false);
			_hudController.SetElementState(EHudControllerElement.ActionButton, false);
			_hudController.SetElementState(EHudControllerElement.AirdropButton, false);
			_hudController.SetElementState(EHudControllerElement.AidKitButton, false);
			_hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
			_hudController.Initialize();
			// The weapon name passed in is ignored. Only the comparison of the current and default
			// weapons decides which buttons show. The handler runs only on later weapon changes
			// and is not called here for the weapon the player already holds.
			player.WeaponsContainer.OnChangeCurrentWeapon += weaponName =>
			{
				if (player.WeaponsContainer.CurrentWeapon == player.WeaponsContainer.DefaultWeapon)
				{
					_hudController.SetWeaponButtonsState(false);
					_hudController.SetElementState(EHudControllerElement.FistAttackButton, true);
					return;
				}
				
				_hudController.SetWeaponButtonsState(true);
				_hudController.SetElementState(EHudControllerElement.FistAttackButton, false);
			};
		}
	}
}
