/*
 * Shows the kill banner in response to binder events. Each logic unit is mapped to a handler that
 * shows or hides the canvas group by setting its alpha to 1 or 0, sets the text, or sets the
 * weapon icon. The binder it registers with is disposed when the object is destroyed.
 */
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.KillCamera.Enum;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.KillCamera.View
{
    public class KillCameraView : MonoBehaviour, IView<EKillCameraLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;

        [SerializeField]
        private Image _weaponIcon;

        [SerializeField]
        private Text _textKillName;

        private IBinder<EKillCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<EKillCameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EKillCameraLogicUnit.Show, Show);
            _binder.AddListenerObject(EKillCameraLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EKillCameraLogicUnit.SetKillText, SetKillText);
            _binder.AddListenerObject(EKillCameraLogicUnit.SetWeapon, SetWeapon);
        }

        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1;
        }

        private void Hide(object someObject)
        {
            _canvasGroup.alpha = 0;
        }

        private void SetKillText(object someObject)
        {
            // A payload that is not a string clears the text.
            _textKillName.text = someObject as string;
        }

        private void SetWeapon(object someObject)
        {
            // A null or non-WeaponData payload leaves the previous icon in place.
            if (someObject is WeaponData weaponData)
            {
                _weaponIcon.sprite = weaponData.WeaponIcon;
                _weaponIcon.preserveAspect = true;
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
