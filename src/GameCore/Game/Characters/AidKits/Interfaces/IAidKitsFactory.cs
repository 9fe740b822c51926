namespace GameCore.Game.Characters.AidKits.Interfaces
{
    /// <summary>
    /// Фабрика аптечек.
    /// </summary>
    public interface IAidKitsFactory
    {
        /// <summary>
        /// Создать аптечку по её ключу.
        /// </summary>
        /// <param name="key">Ключ аптечки.</param>
        /// <returns>Созданная аптечка.</returns>
        IAidKit CreateAidKit(string key);
    }
}
