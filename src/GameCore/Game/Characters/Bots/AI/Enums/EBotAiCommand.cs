namespace GameCore.Game.Characters.Bots.AI.Enums
{
    /// <summary>
    /// IBotAiModel keeps two independent values of this type, one for movement and one for aiming,
    /// each with its own event.
    /// </summary>
    public enum EBotAiState
    {
        /// <summary>
        /// Ничего не делает.
        /// </summary>
        Nothing,
        /// <summary>
        /// Стоит.
        /// </summary>
        Stopping,
        /// <summary>
        /// Двигается.
        /// </summary>
        Moving,
        /// <summary>
        /// Ищет оружие.
        /// </summary>
        FindWeapon,
        /// <summary>
        /// Ищет игрока.
        /// </summary>
        FindsTarget,
        /// <summary>
        /// Атакует игрока.
        /// </summary>
        AttacksTarget
    }
}
