/*
 * Bridges Photon PUN remote procedure calls to the player object that SetPlayer assigns. RPC sends
 * a named call either to all clients or to the others. The PunRPC methods receive those calls on
 * each client, look up the player's current weapon or avatars, and replay shots, deaths, spawns
 * and reloads. The death, spawn and reload handlers ignore messages whose sender is the local
 * client; the shot handler has no such check. SetPlayer has to run before any of these calls
 * arrive, as every handler dereferences the player.
 */
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Player.Views
{
    [RequireComponent(typeof(PhotonView))]
    public class PhotonRPCController : MonoBehaviour, INetworkRPCController
    {
        private PhotonView _photonView;
        private Interfaces.IPlayer _player;

        private void Awake()
        {
            _photonView = GetComponent<PhotonView>();
        }

        public void SetPlayer(Interfaces.IPlayer player)
        {
            _player = player;
        }

        public void RPC(string rpcName, ERPCTargets targets, params object[] parameters)
        {
            // Only All maps to PhotonTargets.All; every other ERPCTargets value is sent to Others.
            var targetPluginValue = targets == ERPCTargets.All ? PhotonTargets.All : PhotonTargets.Others;
            _photonView.RPC(rpcName, targetPluginValue, parameters);
        }

        [PunRPC]
        public void OnWeaponShot(Vector3 position, Vector3 direction, double shotTime, PhotonMessageInfo photonMessageInfo)
        {
            var weapon = _player.WeaponsContainer.CurrentWeapon;
            if (weapon == null) return;

            weapon.NetworkShot(position, direction, shotTime);
        }

        [PunRPC]
        public void OnPlayerDie(int weaponType, int hitType, int damageOwnerId, string weaponName, int[] assistsIds, PhotonMessageInfo photonMessageInfo)
        {
            if (photonMessageInfo.sender.IsLocal) return;

            // Raises the die event with the sender's data before the player is put into the dead
            // state; the ints are cast back to the enums they were sent as.
            _player.Model.RaiseDieEvent((Avatars.Enums.EHitType) hitType, (Weapons.Enums.EWeaponType) weaponType, damageOwnerId, weaponName, assistsIds);
            _player.Die();
        }

        [PunRPC]
        public void OnPlayerSpawn(bool isAirdropSpawn, bool invulnerability, PhotonMessageInfo photonMessageInfo)
        {
            if (photonMessageInfo.sender.IsLocal) return;

            if (isAirdropSpawn)
            {
                var avatarsContainer = _player.AvatarsContainer;
                // Without an avatars container the handler returns here, so neither
                // invulnerability nor Spawn runs for this message.
                if (avatarsContainer == null) return;

                avatarsContainer.ParachuteController.InitializeAirdrop(1);
            }

            if (invulnerability)
            {
                _player.StartInvulnerability();
            }
            _player.Spawn();
        }

        [PunRPC]
        public void OnPlayerReload(PhotonMessageInfo photonMessageInfo)
        {
            if (photonMessageInfo.sender.IsLocal) return;

            var weapon = _player.WeaponsContainer.CurrentWeapon;
            if (weapon == null) return;
            
            weapon.WeaponAnimatorController.Reload();
        }
    }
}
