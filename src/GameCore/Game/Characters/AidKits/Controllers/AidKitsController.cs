/*
 * Runs aid kit use for the local player. TryToUseAidKit picks a kit from the backpack through the
 * visitor, locks input, starts the button animation and loops a sound. CustomUpdate advances the
 * kit through the visitor. On finish the player's HP rises toward a cap, daily-task progress is
 * recorded, the kit leaves the backpack and input unlocks. Damage from another source during use
 * cancels it. BinderInitialize and Initialize must both run before the first use.
 */
using GameCore.Game.Characters.AidKits.Enums;
using GameCore.Game.Characters.AidKits.Interfaces;
using MVC.Interfaces;
using General.Interfaces;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.Inventory.Structure.Implementations;
using UnityEngine;
using General.AudioController;
using General.AudioController.Interfaces;

namespace GameCore.Game.Characters.AidKits.Controllers
{
    public class AidKitsController : IAidKitsController
    {
        private const string AidKitAudioSourceName = "AidKit";
            
        private readonly IInputController _inputController;
        private readonly IHudController _hudController;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly IAudioController _audioController;
        
        private AidKitsVisitor _aidKitsVisitor;

        private IPlayer _localPlayer;

        private AudioSource _aidKitAudioSource;

        private IBinder<EAidsControllerLogicUnit> _binder;

        public AidKitsController(
            IInputController inputController,
            IHudController hudController,
            IDailyTasksProgressStorage dailyTasksProgressStorage,
            IAudioController audioController)
        {
            _inputController = inputController;
            _hudController = hudController;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _audioController = audioController;

            _aidKitsVisitor = new AidKitsVisitor();
        }

        public void BinderInitialize(IBinder<EAidsControllerLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;

            // The audio source is looked up once by name and reused for every use.
            _aidKitAudioSource = _audioController.GetAudioSource(AidKitAudioSourceName);
        }

        public void TryToUseAidKit()
        {
            // The backpack is re-visited on each attempt, so the visitor's choice reflects the
            // current inventory.
            _localPlayer.Inventory.Backpack.Accept(_aidKitsVisitor);
            IAidKit aidKit = _aidKitsVisitor.TryToUseAidKit(OnFinishUseAidKit);

            if (aidKit != null)
            {
                // The damage handler is attached only while a kit is in use; the finish path and
                // the cancel path both detach it.
                _localPlayer.Model.OnTakeDamage += OnTakeDamage;
                _inputController.SetInputLockState(true);
                _binder.InvokeEvent(EAidsControllerLogicUnit.StartAidButtonAnimation, aidKit);

                SetAudioSourcePlayState(true);
            }
        }
        
        private void  OnFinishUseAidKit(int restoredHp, int maxPlayersHpForRestoring, float restoreTime)
        {
            int hpBeforeRecovery = _localPlayer.Model.Hp;

            // Example with a cap of 100 and RestoredHp 50: HP 70 becomes 100, HP 30 becomes 80. HP
            // at or above the cap is left unchanged.
            if (hpBeforeRecovery < maxPlayersHpForRestoring)
            {
                int hpSum = hpBeforeRecovery + restoredHp;

                if (hpSum > maxPlayersHpForRestoring) 
                    _localPlayer.Model.SetHp(maxPlayersHpForRestoring);
                else
                    _localPlayer.Model.SetHp(hpSum);
            }
            
            // Records only HP actually gained, e.g. 30 in the first example above, or 0 when the
            // player is already at the cap.
            _dailyTasksProgressStorage.AddProgress(EDailyTasksType.RecoverHpWithAidKitsInBatlleRoyale, _localPlayer.Model.Hp - hpBeforeRecovery);

            _localPlayer.Model.OnTakeDamage -= OnTakeDamage;

            _inputController.SetInputLockState(false);

            // The kit is removed from the backpack only if the visitor still reports one in use.
            // The button is hidden once no free kits remain.
            IAidKit aidKit = _aidKitsVisitor.GetCurrentAidKitInUse();
            
            if (aidKit != null)
            {
                _localPlayer.Inventory.Backpack.PopItem(aidKit);

                if (_aidKitsVisitor.FreeAidKitsCount == 0)
                {
                    _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
                }
            }

            SetAudioSourcePlayState(false);
        }
        
        private void OnTakeDamage(EHitType hitType, EWeaponType weaponType, int damageOwnerId, int damage)
        {
            // Damage the local player causes to themselves does not interrupt healing.
            if (damageOwnerId == _localPlayer.Id)
                return;

            // Unlike the finish path, a cancelled kit stays in the backpack.
            _aidKitsVisitor.StopUseAidKit();
            
            _localPlayer.Model.OnTakeDamage -= OnTakeDamage;
            _inputController.SetInputLockState(false);
            
            _binder.InvokeEvent(EAidsControllerLogicUnit.StopAidButtonAnimation, null);

            SetAudioSourcePlayState(false);
        }

        private void SetAudioSourcePlayState(bool state)
        {
            // The loop flag follows the state, so a stopped source does not resume looping later.
            _aidKitAudioSource.loop = state;

            if (state)
            {
                _aidKitAudioSource.Play();
            }
            else
            {
                _aidKitAudioSource.Stop();
            }
        }

        /// <summary>
        /// Must be called every frame for the kit's timer to advance.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _aidKitsVisitor.CustomUpdate(deltaTime);
        }
    }
}
