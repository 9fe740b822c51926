using System.Collections.Generic;
using GameCore.Game.Characters.AidKits.Data;

namespace GameCore.Game.Characters.AidKits.Interfaces
{
    /// <summary>
    /// Модель данных об аптечках.
    /// </summary>
    public interface IAidKitsDataProvider
    {
        /// <summary>
        /// Загрузка данных из json конфига.
        /// </summary>
        /// <param name="aidKitsJsonPath">Путь к данным об аптечках.</param>
        void LoadData(string aidKitsJsonPath);

        /// <summary>
        /// Получить данные по ключу аптечки.
        /// </summary>
        /// <param name="aidKitKey">Ключ аптечки.</param>
        /// <returns>Данные об аптечке.</returns>
        AidKitData GetAidKitData(string aidKitKey);
        
        /// <summary>
        /// Получить данные об всех аптечках.
        /// </summary>
        /// <returns>Данные об всех аптечках.</returns>
        IEnumerable<AidKitData> GetAllAidKitsData();
    }
}
