namespace GameCore.Game.Characters.Bots.Enums
{
    /// <summary>
    /// Picks the bot kind in IBotFactoryPolygon.CreateBot and the matching spawn methods in
    /// IBotSpawnerPolygon.
    /// </summary>
    public enum EBotPolygonType
    {
        /// <summary>
        /// Стоячий бот.
        /// </summary>
        StandBot,
        
        /// <summary>
        /// Бот, который ходит по площади.
        /// </summary>
        AreaBot,
        
        /// <summary>
        /// Бот, который ходит по путевым точкам.
        /// </summary>
        WayBot
    }
}
