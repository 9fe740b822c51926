/*
 * Drives a weapon's Animator from EWeaponAnimatorLogicUnit binder messages. The Shoot, Jump and
 * Reload triggers are set by the shot, jump and reload units, and SetAiming sets the isAiming
 * bool. SetActive clears the triggers, rebinds the Animator and enables or disables it.
 * BinderInitialize also starts the Draw state, so _animator must already be assigned in the
 * inspector.
 */
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Views
{
	public class WeaponAnimatorView : MonoBehaviour, IView<EWeaponAnimatorLogicUnit>
	{
		[SerializeField] private Animator _animator;
		private IBinder<EWeaponAnimatorLogicUnit> _binder;
		
		public void BinderInitialize(IBinder<EWeaponAnimatorLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EWeaponAnimatorLogicUnit.Shot, Shot);
			_binder.AddListenerObject(EWeaponAnimatorLogicUnit.Jump, Jump);
			_binder.AddListenerObject(EWeaponAnimatorLogicUnit.Reload, Reload);
			_binder.AddListenerObject(EWeaponAnimatorLogicUnit.SetAiming, SetAiming);
			_binder.AddListenerObject(EWeaponAnimatorLogicUnit.ResetTriggers, ResetTriggers);
			_binder.AddListenerObject(EWeaponAnimatorLogicUnit.SetActive, SetActive);
			
			_animator.Play("Draw");
		}

		private void SetAiming(object someObject)
		{
			var aiming = (bool) someObject;
			// Messages that arrive while the Animator is disabled, for example after
			// SetActive(false), are dropped rather than queued.
			if (_animator.isActiveAndEnabled)
			{
				_animator.SetBool("isAiming", aiming);
			}
		}

		private void Reload(object someObject)
		{
			if (_animator.isActiveAndEnabled)
			{
				// Any Shoot trigger still pending is cleared, so only Reload remains set.
				_animator.ResetTrigger("Shoot");
				_animator.SetTrigger("Reload");
			}
		}
		
		private void Jump(object someObject)
		{
			if (_animator.isActiveAndEnabled)
				_animator.SetTrigger("Jump");
		}
		
		private void Shot(object someObject)
		{
			if (_animator.isActiveAndEnabled)
				_animator.SetTrigger("Shoot");
		}
		
		private void ResetTriggers(object someObject)
		{
			// There is no isActiveAndEnabled guard here, because SetActive calls this on an
			// Animator that may be disabled.
			_animator.ResetTrigger("Shoot");
			_animator.ResetTrigger("Jump");
			_animator.ResetTrigger("Reload");
		}
		
		private void SetActive(object someObject)
		{
			var state = (bool) someObject;
			ResetTriggers(null);
			// Rebind returns the Animator to its default state before it is enabled or disabled,
			// so a re-activated weapon starts fresh instead of mid-animation.
			_animator.Rebind();
			_animator.enabled = state;
		}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}			
}
