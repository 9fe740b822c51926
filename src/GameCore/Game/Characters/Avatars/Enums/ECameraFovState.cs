namespace GameCore.Game.Characters.Avatars.Enums
{
    /// <summary>
    /// Состояние камеры.
    /// </summary>
    public enum ECameraFovState
    {
        /// <summary>
        /// По умолчанию.
        /// </summary>
        Normal,
        
        /// <summary>
        /// Режим прицеливания.
        /// </summary>
        Aiming,
        
        /// <summary>
        /// Режим прицела.
        /// </summary>
        Sniper,
    }
}
