using System;
using General.Interfaces;
using Network.Interfaces;

namespace GameCore.Game.Characters.Containers.Interfaces
{
    /// <summary>
    /// Контейнер статистики.
    /// </summary>
    public interface IStatisticContainer : ISerializableObject, IDisposable
    {
        /// <summary>
        /// Событие при изменении статистики.
        /// </summary>
        event Action OnChange;

        /// <summary>
        /// Количество убийств.
        /// </summary>
        int Kills { get; }

        /// <summary>
        /// Количество смертей.
        /// </summary>
        int Deaths { get; }

        /// <summary>
        /// Количество убийств ассистом.
        /// </summary>
        int Assists { get; }

        /// <summary>
        /// Задать количество убийств.
        /// </summary>
        /// <param name="kills">Количество убийств.</param>
        void SetKills(int kills);

        /// <summary>
        /// Задать количество смертей.
        /// </summary>
        /// <param name="deaths">Количество смертей.</param>
        void SetDeaths(int deaths);

        /// <summary>
        /// Задать количество убийств ассистом.
        /// </summary>
        /// <param name="assists">Количество убийств ассистом.</param>
        void SetAssists(int assists);
        
        /// <summary>
        /// Установка сетевых свойств с данными статистики.
        /// </summary>
        /// <param name="networkPlayerProperties">Сетевые свойства игрока.</param>
        void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties);
    }
}
