namespace GameCore.Game.Characters.Armor.Interfaces
{
    /// <summary>
    /// Фабрика брони.
    /// </summary>
    public interface IArmorFactory
    {
        /// <summary>
        /// Создать броню по её ключу.
        /// </summary>
        /// <param name="key">Ключ брони.</param>
        /// <returns>Созанная броня.</returns>
        IArmor CreateArmor(string key);
    }
}
