using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.Characters.Containers.Builders.Interfaces
{
    /// <summary>
    /// Контроллер URPC-методов связанных с оружием.
    /// </summary>
    public interface IWeaponsContainerBuilder
    {
        /// <summary>
        /// Инициализация URPC-методов для локального контроллера оружия игрока.
        /// </summary>
        /// <param name="owner">Владелец URPC-методов.</param>
        void BuildLocalPlayerWeapons(IPlayer owner);

        /// <summary>
        /// Инициализация URPC-методов для удаленного контроллера оружия игрока.
        /// </summary>
        /// <param name="owner">Владелец URPC-методов.</param>
        void BuildRemotePlayerWeapons(IPlayer owner);
    }
}
