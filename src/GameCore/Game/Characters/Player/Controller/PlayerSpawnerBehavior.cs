/*
 * Places players at spawn points and brings them back to life, optionally behind a screen fade.
 * The fade path locks input, hides the HUD and the player, then does the real spawn in the fade
 * callback before restoring the HUD. Every spawn resets position, rotation and hp, sends an RPC to
 * the other clients, may start invulnerability, reveals all non-local players and finally unlocks
 * input.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using Network.Interfaces;
using General.ScreenFade.Interfaces;

namespace GameCore.Game.Characters.Player.Controller
{
    public class PlayerSpawnerBehavior : IPlayerSpawnerBehavior
    {
        /// <summary>
        /// RPC method name sent to other clients together with the airdrop and invulnerability
        /// flags.
        /// </summary>
        private const string RpcOnPlayerSpawnName = "OnPlayerSpawn";
        
        private readonly IInputController _inputController;
        private readonly IScreenFadeController _screenFadeController;
        private readonly IHudController _hudController;
        private readonly ICharactersStorage _charactersStorage;
        
        public PlayerSpawnerBehavior(
            IInputController inputController, 
            IScreenFadeController screenFadeController, 
            IHudController hudController, 
            ICharactersStorage charactersStorage)
        {
            _inputController = inputController;
            _screenFadeController = screenFadeController;
            _hudController = hudController;
            _charactersStorage = charactersStorage;
        }
        
        public void SpawnPlayerWithFade(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability)
        {
            SpawnPlayerWithFade(player, spawnPoint, invulnerability, null);
        }
        
        public void SpawnPlayerWithFade(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability, System.Action onSpawning)
        {
            _inputController.SetInputLockState(true);
            _hudController.DeactivateHudRoot();
            
            // The player stays invisible and without collision, with weapons hidden, until Spawn
            // inside the fade callback restores them.
            player.AvatarsContainer.AvatarController.SetVisible(false);
            player.AvatarsContainer.AvatarController.SetCollisionState(false);
            player.WeaponsContainer.SetWeaponsVisibleState(false);
            
            _screenFadeController.BeginFastFade(() =>
            {
                // Runs before the spawn, so the caller's action sees the player still hidden at
                // its old position.
                onSpawning?.Invoke();
                SpawnPlayer(player, spawnPoint, invulnerability);
                // Aiming is stopped after the spawn; CurrentWeapon may be null, in which case
                // nothing is stopped.
                IWeapon currentWeapon = player.WeaponsContainer.CurrentWeapon;
                currentWeapon?.AimBehavior.StopAim();
                _hudController.ActivateHudRoot();
                _screenFadeController.FinishFastFade();
            }, false);
        }

        public void SpawnPlayer(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability)
        {
            Spawn(player, spawnPoint, false, invulnerability);
        }

        /// <summary>
        /// Airdrop spawns never grant invulnerability.
        /// </summary>
        public void SpawnPlayerAirdrop(IPlayer player, SpawnPointInfo spawnPoint)
        {
            Spawn(player, spawnPoint, true, false);
        }

        private void Spawn(IPlayer player, SpawnPointInfo spawnPoint, bool isAirdropSpawn, bool invulnerability)
        {
            player.Model.SetPosition(spawnPoint.Position);
            player.AvatarsContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);
            
            // Hp is refilled to MaxHp before player.Spawn, so IsLive is already true when OnSpawn
            // fires.
            player.Model.SetHp(player.Model.MaxHp);
            player.Spawn();
            player.NetworkContainer.NetworkRpcController.RPC(RpcOnPlayerSpawnName, Network.Interfaces.ERPCTargets.Others, isAirdropSpawn, invulnerability);
            
            if (invulnerability)
            {
                player.StartInvulnerability();
            }
            
            ShowRemotePlayers();
            
            // Input unlocks last, after the reveal, whether or not the fade path locked it.
            _inputController.SetInputLockState(false);
        }
        
        private void ShowRemotePlayers()
        {
            var characters = _charactersStorage.GetCharacters();
            foreach (var character in characters)
            {
                // Skips local non-bot characters; Player.IsBot is always false, so every local
                // player is skipped, and characters that are not IPlayer are ignored below.
                if (character.IsLocal && !character.IsBot)
                {
                    continue;
                }

                // Remote players are revealed regardless of whether they are alive, undoing the
                // hidden state BuildRemotePlayer gives them.
                if (character is IPlayer player)
                {
                    player.WeaponsContainer.SetWeaponsVisibleState(true);
                    player.AvatarsContainer.AvatarController.SetVisible(true);
                    player.AvatarsContainer.AvatarController.SetCollisionState(true);
                    player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
                }
            }
        }
    }
}
