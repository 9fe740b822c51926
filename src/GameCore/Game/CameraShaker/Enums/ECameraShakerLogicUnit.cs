namespace GameCore.Game.CameraShaker.Enums
{
    /// <summary>
    /// Логика контроллера тряски экрана.
    /// </summary>
    public enum ECameraShakerLogicUnit
    {
        /// <summary>
        /// Запустить тряску экрана.
        /// </summary>
        Shake,
    }
}
