namespace GameCore.Game.Characters.AidKits.Enums
{
    /// <summary>
    /// Логика контроллера аптечек.
    /// </summary>
    public enum EAidsControllerLogicUnit
    {
        /// <summary>
        /// Запустить анимированный круг.
        /// </summary>
        StartAidButtonAnimation,
        /// <summary>
        /// Остановить анимированный круг.
        /// </summary>
        StopAidButtonAnimation,
    }
}
