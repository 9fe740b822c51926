using GameCore.Game.Characters.Player.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Containers.Builders.Interfaces
{
    /// <summary>
    /// Компонент, отвечающий за инициализацию URPC-методов, связанных с аватаром.
    /// </summary>
    public interface IAvatarsContainerBuilder
    {
        /// <summary>
        /// Инициализация URPC-методов для локального аватара.
        /// </summary>
        /// <param name="owner">Владелец URPC-методов.</param>
        /// <param name="ownerView">GameObject владельца URPC-методов.</param>
        void BuildLocalAvatarsContainer(IPlayer owner, GameObject ownerView);

        /// <summary>
        /// Инициализация URPC-методов для удаленного аватара.
        /// </summary>
        /// <param name="owner">Владелец URPC-методов.</param>
        /// <param name="ownerView">GameObject владельца URPC-методов.</param>
        void BuildRemoteAvatarsContainer(IPlayer owner, GameObject ownerView);
    }
}
