using System.Collections.Generic;
using GameCore.Game.Characters.Armor.Data;

namespace GameCore.Game.Characters.Armor.Interfaces
{
    /// <summary>
    /// Модель данных об броне.
    /// </summary>
    public interface IArmorDataProvider
    {
        /// <summary>
        /// Загрузка данных из json конфига.
        /// </summary>
        /// <param name="armorJsonPath">Путь к данным об броне.</param>
        void LoadData(string armorJsonPath);

        /// <summary>
        /// Получить данные по ключу брони.
        /// </summary>
        /// <param name="armorKey">Ключ брони.</param>
        /// <returns>Данные о броне.</returns>
        ArmorData GetArmorData(string armorKey);

        /// <summary>
        /// Получить данные о всей броне.
        /// </summary>
        /// <returns>Данные обо всей броне.</returns>
        IEnumerable<ArmorData> GetAllArmorsData();
    }
}
