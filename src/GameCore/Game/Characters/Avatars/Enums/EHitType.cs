namespace GameCore.Game.Characters.Avatars.Enums
{
    /// <summary>
    /// Тип попадания.
    /// </summary>
    public enum EHitType
    {
        /// <summary>
        /// Обычное попадание урона.
        /// </summary>
        Normal,
        
        /// <summary>
        /// Хэдшот попадает только в голову.
        /// </summary>
        Headshot,
    }
}
