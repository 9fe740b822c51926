/*
 * Fills the aid kit button image with the active kit's progress between the start and stop events
 * from the binder. Start stores the kit. Update copies its Progress into fillAmount and clears
 * itself once progress is within 0.01 of 1. Stop clears it and empties the image at once.
 */
using GameCore.Game.Characters.AidKits.Enums;
using GameCore.Game.Characters.AidKits.Interfaces;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Characters.AidKits.Views
{
    public class AidKitsView : MonoBehaviour, IView<EAidsControllerLogicUnit>
    {
        [SerializeField] private Image _hpFillImage;

        private IAidKit _currentAidKit;
        private IBinder<EAidsControllerLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<EAidsControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAidsControllerLogicUnit.StartAidButtonAnimation, StartAidButtonAnimation);
            _binder.AddListenerObject(EAidsControllerLogicUnit.StopAidButtonAnimation, StopAidButtonAnimation);
        }
        
        private void StartAidButtonAnimation(object someObject)
        {
            // The start payload must be an IAidKit, otherwise the cast throws.
            _currentAidKit = (IAidKit) someObject;
        }
        private void StopAidButtonAnimation(object someObject)
        {
            _currentAidKit = null;
            _hpFillImage.fillAmount = 0;
        }
        private void Update()
        {
            if (_currentAidKit != null)
            {
                _hpFillImage.fillAmount = _currentAidKit.Progress;

                // Progress of 0.992 already counts as complete here and resets the fill to 0.
                if (_currentAidKit.Progress.AlmostEquals(1, 0.01f))
                {
                    _currentAidKit = null;
                    _hpFillImage.fillAmount = 0;
                }
            }
        }

        public void OnDestroy()
        {
            // Disposes the binder passed in through BinderInitialize, if one was set.
            _binder?.Dispose();
        }
    }
}
