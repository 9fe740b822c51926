/*
 * Keeps the owner's default weapon placed correctly. Select makes it the current weapon and
 * applies its state. The handlers that Initialize subscribes reapply that state whenever the
 * current weapon or the camera type changes. Initialize must run before Select or any event,
 * because both read _owner. Dispose removes both subscriptions.
 */
using System;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Controllers
{
	public class WeaponDefaultSelector : IWeaponDefaultSelector, IDisposable
	{
		private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
		private ICharacter _owner;
		private IWeapon _defaultWeapon;
		
		public WeaponDefaultSelector(ICameraControllerSwitcher cameraControllerSwitcher)
		{
			_cameraControllerSwitcher = cameraControllerSwitcher;
		}

		public void Initialize(ICharacter owner)
		{
			_owner = owner;
			_defaultWeapon = _owner.WeaponsContainer.DefaultWeapon;
			
			_owner.WeaponsContainer.OnChangeCurrentWeapon += OnChangeCurrentWeapon;
			_cameraControllerSwitcher.OnChangeCamera += OnChangeCameraController;
		}

		public void Select()
		{
			// DefaultWeapon is read again here, so a default that changed after Initialize is
			// still picked up.
			_defaultWeapon = _owner.WeaponsContainer.DefaultWeapon;
			
			if (_defaultWeapon == null)
				throw new Exception($"Error. No default weapon for character {_owner.Nickname}");

			_owner.WeaponsContainer.SetCurrentWeapon(_defaultWeapon);
			
			UpdateDefaultWeaponState();
		}
		
		private void OnChangeCameraController(ECameraControllerType controllerType)
		{
			UpdateDefaultWeaponState();
		}

		private void OnChangeCurrentWeapon(string weaponKey)
		{
			UpdateDefaultWeaponState();
		}

		/// <summary>
		/// In first person the default weapon is always visible, and its hands and animator follow
		/// Selected. In third person it is visible with hands off. In both modes it is reparented
		/// only when selected. Example: switching to third person while a rifle is current leaves
		/// the unselected default on its existing parent, with its animator off and hands hidden.
		/// </summary>
		private void UpdateDefaultWeaponState()
		{
			var defaultWeapon = _owner.WeaponsContainer.DefaultWeapon;
			
			if (_cameraControllerSwitcher.CurrentType == ECameraControllerType.FirstPerson)
			{
				if (defaultWeapon.Selected)
				{
					defaultWeapon.SetParent(defaultWeapon.Owner.AvatarTransformPoints.FirstPersonWeaponPivot);
				}

				defaultWeapon.SetVisible(true);
				defaultWeapon.SetVisibleHands(defaultWeapon.Selected);

				defaultWeapon.WeaponAnimatorController.SetActive(defaultWeapon.Selected);
			}
			else
			{
				if (defaultWeapon.Selected)
				{
					defaultWeapon.SetParent(defaultWeapon.Owner.AvatarTransformPoints.ThirdPersonWeaponPivot);
				}
						
				defaultWeapon.WeaponAnimatorController.SetActive(defaultWeapon.Selected);

				defaultWeapon.SetVisible(true);
				defaultWeapon.SetVisibleHands(false);
			}
		}

		public void Dispose()
		{
			// This relies on Initialize having set _owner.
			_owner.WeaponsContainer.OnChangeCurrentWeapon -= OnChangeCurrentWeapon;
			_cameraControllerSwitcher.OnChangeCamera -= OnChangeCameraController;
		}
	}
}
